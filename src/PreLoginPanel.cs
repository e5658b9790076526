/// <summary>
/// The first page, shown while the data tables load (FenleLinManager.Start).
/// </summary>
public class PreLoginPanel : UIPanelBase
{
}
