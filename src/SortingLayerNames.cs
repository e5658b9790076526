/// <summary>
/// The sorting layers of the battle renderers (Renderer.sortingLayerName = value.ToString()).
/// </summary>
public enum SortingLayerNames
{
    /// <summary>
    /// value.ToString() is used as the layer name, so each member must match a sorting layer name
    /// exactly.
    /// </summary>
    Default,
    NPC,
    InactivePlayer,
    ActivePlayer,
    GodBuff,
}
