namespace FenleLin
{
    /// <summary>
    /// The statistics the battle logger keeps per player.
    /// </summary>
    public enum ELogType
    {
        /// <summary>
        /// DamageTaken is 0, the default of an unset log type.
        /// </summary>
        DamageTaken,
        DamageDealt,
        CardsUsed,
        PointsSpent,
        GameResult,
    }
}
