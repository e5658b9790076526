using UnityEngine.UI;

/// <summary>
/// A message with one button (OK). The button closes the popup, then calls ButtonDel.
/// </summary>
public class OneButtonPopUpPanel : UIPopupBase {
    public delegate void NoArg();

    public NoArg ButtonDel;

    public Text messageText;

    public override bool AutoHideByBlackBackground {
        get { return false; }
    }

    public void SetText(string message) {
        messageText.text = message;
    }

    public void OnClick_Button() {
        // The callback is copied first because closing can run OnHide, which clears ButtonDel.
        NoArg buttonDel = ButtonDel;

        OverlapUIManager.Instance.ClosePopupDirectly<OneButtonPopUpPanel>();

        if (buttonDel != null)
            buttonDel();
    }

    /// <summary>
    /// Cleared so a later showing never fires this caller's callback.
    /// </summary>
    protected override void OnHide() {
        base.OnHide();
        ButtonDel = null;
    }
}
