namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The state of a chest of a player: a chest of the cycle waits (Cycle_Idle) or counts down
    /// (Cycle_Countdown); IsOpening is the chest being opened. None is the waiting state as the GOPs
    /// name it (StartCountDownGOP starts it, OpenChestByDiamondGOP charges its whole time): the same
    /// value as Cycle_Idle.
    /// </summary>
    public enum EChestActiveStatus
    {
        None,
        /// <summary>
        /// This is an alias of None, so both names compare equal and ToString may give either name.
        /// </summary>
        Cycle_Idle = None,
        /// <summary>
        /// The alias takes no new value, so this is 1.
        /// </summary>
        Cycle_Countdown,
        IsOpening,
    }
}
