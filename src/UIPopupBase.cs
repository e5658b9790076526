/// <summary>
/// A popup, shown over a BlackPanel (or a TransparentPanel) by the UI manager.
/// A click on that background calls OnHide_ByBlackBackground, and closes the popup
/// when AutoHideByBlackBackground is true.
/// </summary>
public class UIPopupBase : UIBase {

    private const string POPUP_TRIGGER = "PopUp";

    // How many screen shots the BlackPanel blurs behind this popup.
    public int blackPanelNumberOfBlurs = 0;

    protected int popupState = 0;

    /// <summary>
    /// Subclasses return false to keep the popup open when the background is clicked.
    /// </summary>
    public virtual bool AutoHideByBlackBackground {
        get { return true; }
    }

    public virtual void OnHide_ByBlackBackground() {
    }

    protected override void OnShowAnimation() {
        // "PopUp" must match a trigger in the popup's animator.
        if (Animator != null)
            Animator.SetTrigger(POPUP_TRIGGER);

        base.OnShowAnimation();
    }
}
