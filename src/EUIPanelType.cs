/// <summary>
/// The layer a UI object of the OverlapUIManager belongs to.
/// </summary>
public enum EUIPanelType
{
    Panel,
    Popup,
    Bar,
    CutIn,
}
