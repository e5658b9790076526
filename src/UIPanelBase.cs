/// <summary>
/// A full screen page; one is current at a time (UIManagerBase.ShowPanel / HidePanel).
/// </summary>
public class UIPanelBase : UIBase {
}
