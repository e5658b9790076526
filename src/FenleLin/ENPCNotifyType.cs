namespace FenleLin
{
    /// <summary>
    /// What an NPC is notified of.
    /// </summary>
    public enum ENPCNotifyType
    {
        /// <summary>
        /// This is the only value, so every notification is of a turn start.
        /// </summary>
        TurnStart,
    }
}
