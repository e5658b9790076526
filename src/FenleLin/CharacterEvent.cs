namespace FenleLin
{
    /// <summary>
    /// The events a character reacts to (voice, speech bubble, animation). The names are used as strings:
    /// PerformanceDA triggers and the card table column voiceName hold them; AudioResource numbers the
    /// voice lines by the order below.
    /// </summary>
    public enum CharacterEvent
    {
        /// <summary>
        /// Keep the names and order stable. Renaming breaks the string lookups, and reordering
        /// shifts the numbering of the voice lines.
        /// </summary>
        TurnStart = 0,
        CardUseDefault = 1,
        UsingSkill = 2,
        GodGood = 3,
        GodBad = 4,
        NewsGood = 5,
        NewsBad = 6,
        OnSelfTeamWonder = 7,
        OnEnemyTeamWonder = 8,
        StepOnBanana = 9,
        SecretCounter = 10,
        GetFreeze = 11,
        SleepWalk = 12,
        Win = 13,
        Lose = 14,
    }
}
