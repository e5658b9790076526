namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The chest a finished battle gives: none, one for the winner, or none for a winner whose chest slots are full.
    /// </summary>
    public enum EAfterBattleChestStatus
    {
        /// <summary>
        /// None is 0, the value of an unset status.
        /// </summary>
        None,
        WinnerChest_Normal,
        WinnerChest_Full,
    }
}
