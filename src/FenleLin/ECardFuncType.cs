namespace FenleLin
{
    /// <summary>
    /// How a card shows when played (the card table column cardFuncType); a secret card is hidden from the opponents.
    /// </summary>
    public enum ECardFuncType
    {
        /// <summary>
        /// Normal is 0, the default of an unset field.
        /// </summary>
        Normal,
        Secret,
    }
}
