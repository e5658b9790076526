/// <summary>
/// The layers of the battle objects. The names are the layer names of the project;
/// the values are the layer numbers used when a name is not defined.
/// </summary>
public enum LayerIndex
{
    /// <summary>
    /// Numbers start at 8, since Unity keeps layers 0-7 for its built-in layers.
    /// </summary>
    BattleMapSlot = 8,
    BattleMapSlotEmpty = 9,
    BattleWonders = 10,
    BattleBackground = 11,
    BattleOthers = 12,
}
