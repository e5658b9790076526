namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// How a battle is played: a normal (online) battle or a local one.
    /// </summary>
    public enum EGameMode
    {
        /// <summary>
        /// Normal is 0, so an unset mode reads as Normal.
        /// </summary>
        Normal,
        Local,
    }
}
