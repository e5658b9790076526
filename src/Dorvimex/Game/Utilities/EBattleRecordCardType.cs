namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// Where a card of a battle record was: in a player's deck, the character, or a backup (god) card.
    /// </summary>
    public enum EBattleRecordCardType
    {
        /// <summary>
        /// Deck is 0, so an unset card type reads as Deck.
        /// </summary>
        Deck,
        Character,
        Backup,
    }
}
