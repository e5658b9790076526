namespace FenleLin
{
    /// <summary>
    /// The kind of a card (the card table column cardType). An ordinary card, played from the hand or the
    /// slot deck, goes by several names in the code; they are one value.
    /// </summary>
    public enum ECardType
    {
        /// <summary>
        /// Values start at 1, so 0 names no card type.
        /// </summary>
        Normal = 1,
        /// <summary>
        /// Aliases share one value, so a switch may have a case for only one of them.
        /// </summary>
        Card = Normal,
        Function = Normal,
        Spell = Normal,
        PersonalCard = Normal,
        StandardCard = Normal,

        Character = 2,
        CharacterCard = Character,

        ActiveSkill = 3,    // the active skill of a character
        God = 4,            // a god card of the arena
    }
}
