/// <summary>
/// Blocks the screen while a request is on its way (closed by its handler).
/// </summary>
public class WaitingPanel : UIPopupBase {
    /// <summary>
    /// A background click leaves this popup open; OnHide_ByBlackBackground is still called.
    /// </summary>
    public override bool AutoHideByBlackBackground {
        get { return false; }
    }
}
