namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The kind of a mission (the mission table column missionType); the quest panel lists them in this order.
    /// </summary>
    public enum EMissionType
    {
        /// <summary>
        /// NotAssign is 0, the value of an unset mission type.
        /// </summary>
        NotAssign,
        MissionChest,
        DailyFree,
        DailyNormal,
    }
}
