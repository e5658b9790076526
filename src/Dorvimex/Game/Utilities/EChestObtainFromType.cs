namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// Where a chest of a player came from.
    /// </summary>
    public enum EChestObtainFromType
    {
        /// <summary>
        /// FreeChest is 0, so an unset source reads as FreeChest.
        /// </summary>
        FreeChest,
        FromCycle,
        Special,
    }
}
