using System;
using UnityEngine.UI;

/// <summary>
/// A question with three buttons (left, middle, right). Each button closes the popup,
/// then calls its delegate; the right one does nothing while btnR is not interactable.
/// </summary>
public class ThreeButtonPopUpPanel : UIPopupBase {
    public Action ButtonLeftDel;
    public Action ButtonMiddleDel;
    public Action ButtonRightDel;

    public ButtonAnimationComponent btnR;

    public Text messageText;

    public override bool AutoHideByBlackBackground {
        get { return false; }
    }

    public void SetText(string message) {
        messageText.text = message;
    }

    public void OnClick_ButtonLeft() {
        CloseAndCall(ButtonLeftDel);
    }

    public void OnClick_ButtonMiddle() {
        CloseAndCall(ButtonMiddleDel);
    }

    public void OnClick_ButtonRight() {
        if (!btnR.interactable)
            return;

        CloseAndCall(ButtonRightDel);
    }

    /// <summary>
    /// The delegate is passed in, so clearing the fields in OnHide while closing does not lose it.
    /// The popup closes before the delegate runs.
    /// </summary>
    private void CloseAndCall(Action buttonDel) {
        OverlapUIManager.Instance.ClosePopupDirectly<ThreeButtonPopUpPanel>();

        if (buttonDel != null)
            buttonDel();
    }

    /// <summary>
    /// Cleared on hide so the next show does not run the last caller's actions.
    /// </summary>
    protected override void OnHide() {
        base.OnHide();
        ButtonLeftDel = null;
        ButtonMiddleDel = null;
        ButtonRightDel = null;
    }
}
