namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The result of a finished battle for a player (FinishBattleEvent).
    /// </summary>
    public enum EBattleResult
    {
        /// <summary>
        /// None is 0, the value of an unset result.
        /// </summary>
        None,
        Win,
        Lose,
        Draw,
    }
}
