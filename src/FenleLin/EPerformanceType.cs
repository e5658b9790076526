namespace FenleLin
{
    /// <summary>
    /// Where a PerformanceDA is shown: Default is the performance of a character (or of map slots),
    /// Wonder at a position of the map, AbovePlayer over a player's head.
    /// </summary>
    public enum EPerformanceType
    {
        /// <summary>
        /// Default is 0 by value as well as by name.
        /// </summary>
        Default,
        Wonder,
        AbovePlayer,
    }
}
