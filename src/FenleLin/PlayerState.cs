namespace FenleLin
{
    /// <summary>
    /// The animation states of a battle character; the names are animator triggers. MAX counts them.
    /// </summary>
    public enum PlayerState
    {
        NormalWalk,
        Happy,
        Hurt,
        MULTIJUMP,
        FREEZE,
        /// <summary>
        /// Count of the states above; keep it last so it equals that count.
        /// </summary>
        MAX,
    }
}
