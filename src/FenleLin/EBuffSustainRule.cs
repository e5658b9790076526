namespace FenleLin
{
    /// <summary>
    /// When the round count of a buff goes down, if ever.
    /// </summary>
    public enum EBuffSustainRule
    {
        /// <summary>
        /// Infinity is 0, the default of an unset field of this type.
        /// </summary>
        Infinity,
        InfiniteForThisGame,
        TurnStart,
        TurnEnd,
        Step,
    }
}
