/// <summary>
/// A bar shown over the panels (resource bar, battle bars).
/// </summary>
public class UIBarBase : UIBase {
}
