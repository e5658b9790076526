/// <summary>
/// Covers the screen while connecting and loading the player's data.
/// </summary>
public class LoadingPanel : UIPanelBase
{
}
