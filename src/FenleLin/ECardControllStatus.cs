namespace FenleLin
{
    /// <summary>
    /// Where a card is in its CardControll. The slot deck is a CardControll too, whose cards lie in its deck,
    /// so a card in the slot deck has the status Deck.
    /// </summary>
    public enum ECardControllStatus
    {
        Deck,
        SlotDeck = Deck,
        InSlotDeck = Deck,
        /// <summary>
        /// Hands is 1, since SlotDeck and InSlotDeck take Deck's 0.
        /// </summary>
        Hands,
        Discard,
    }
}
