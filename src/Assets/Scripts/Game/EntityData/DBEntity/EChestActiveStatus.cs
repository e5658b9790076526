namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The state of a chest of a player: a chest of the cycle waits (Cycle_Idle) or counts down
    /// (Cycle_Countdown); IsOpening is the chest being opened.
    /// </summary>
    public enum EChestActiveStatus
    {
        None,
        Cycle_Idle,
        Cycle_Countdown,
        IsOpening,
    }
}
