namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The kind of a local notification (the notification table column type).
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Values are positional from zero, so inserting a member renumbers every later one.
        /// </summary>
        MissionRefreshed,
        CallingBack,
        ChestUnlocked,
        ForgetToUnlockChest,
    }
}
