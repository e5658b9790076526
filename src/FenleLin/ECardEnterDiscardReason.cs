namespace FenleLin
{
    /// <summary>
    /// Why a card left the hand.
    /// </summary>
    public enum ECardEnterDiscardReason
    {
        /// <summary>
        /// None is 0, the reason of an unset field.
        /// </summary>
        None,
        Play,
        Sell,
        Others,
    }
}
