namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The orders of the card panel; the values are the indexes of NewCardDeckPanel.sortingMethodNum.
    /// </summary>
    public enum CardSortingType
    {
        /// <summary>
        /// The values are array indexes, so they must stay consecutive from 0 in this order.
        /// </summary>
        Default = 0,
        Level = 1,
        Cost = 2,
        RarityUp = 3,
        RarityDown = 4,
        ArenaLevel = 5,
        Pieces = 6,
    }
}
