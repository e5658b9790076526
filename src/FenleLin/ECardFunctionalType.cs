namespace FenleLin
{
    /// <summary>
    /// Where a card is used (the card table column functionalType): Normal cards can be collected and
    /// put into decks, Dueling cards only appear in battles.
    /// </summary>
    public enum ECardFunctionalType
    {
        /// <summary>
        /// Normal is 0, the default of an unset field.
        /// </summary>
        Normal,
        Dueling,
    }
}
