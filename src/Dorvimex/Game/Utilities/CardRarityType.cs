namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The rarity of a card; normal to character are 1 to 5 (BaseCardExcelManager.getDataListArena counts them).
    /// </summary>
    public enum CardRarityType
    {
        None = 0,
        normal = 1,
        rare = 2,
        epic = 3,
        legendary = 4,
        character = 5,
        /// <summary>
        /// other is 6, outside the 1 to 5 range counted as card rarities.
        /// </summary>
        other = 6,
    }
}
