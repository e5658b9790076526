using System;
using UnityEngine.UI;

/// <summary>
/// A question with two buttons (confirm and cancel). Each button closes the popup,
/// then calls its delegate.
/// </summary>
public class TwoButtonPopUpPanel : UIPopupBase {
    public Action ButtonOneDel;
    public Action ButtonTwoDel;

    public Text messageText;

    public override bool AutoHideByBlackBackground {
        get { return false; }
    }

    public void SetText(string message) {
        messageText.text = message;
    }

    public void OnClick_ButtonOne() {
        CloseAndCall(ButtonOneDel);
    }

    public void OnClick_ButtonTwo() {
        CloseAndCall(ButtonTwoDel);
    }

    /// <summary>
    /// The delegate is passed in, so clearing the fields in OnHide while closing cannot lose it.
    /// </summary>
    private void CloseAndCall(Action buttonDel) {
        OverlapUIManager.Instance.ClosePopupDirectly<TwoButtonPopUpPanel>();

        if (buttonDel != null)
            buttonDel();
    }

    /// <summary>
    /// Cleared so the next show does not run the last caller's actions.
    /// </summary>
    protected override void OnHide() {
        base.OnHide();
        ButtonOneDel = null;
        ButtonTwoDel = null;
    }
}
