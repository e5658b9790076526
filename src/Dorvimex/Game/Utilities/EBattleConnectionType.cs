namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// How a battle is connected: online through the game server, local, the demo, or the tutorial.
    /// </summary>
    public enum EBattleConnectionType
    {
        /// <summary>
        /// Online is 0, so an unset connection type reads as Online.
        /// </summary>
        Online,
        Local,
        Demo,
        Tutorial,
    }
}
