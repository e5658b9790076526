namespace FenleLin
{
    /// <summary>
    /// Whether a player of a battle is still in the game.
    /// </summary>
    public enum EPlayerStatus
    {
        /// <summary>
        /// Alive is 0, so an unset status reads as alive.
        /// </summary>
        Alive,
        Death,
    }
}
