namespace FenleLin
{
    /// <summary>
    /// What a card targets. The order matters: the player targets come before MAX_OF_PLAYER,
    /// the slot targets before MAX_OF_SLOT, and the wonder targets are 20 to 25 (MapDistanceComputer.isViableTarget).
    /// </summary>
    public enum EBattleTargetType
    {
        Self = 0,
        EnemyPlayer = 1,
        AllyPlayer = 2,
        Any = 3,
        Both = 4,
        /// <summary>
        /// These bounds are not targets. Keep player targets below 10 and slot targets between 11
        /// and 18, or range tests miss them.
        /// </summary>
        MAX_OF_PLAYER = 10,

        EmptySpace = 11,
        NPCSpace = 12,
        EmptyOrPlayerSpace = 13,
        NoPlayer = 14,
        AnySpace = 15,
        MAX_OF_SLOT = 19,

        Wonders = 20,
        AllyWonders = 21,
        EnemyWonders = 22,
        LocalWonder = 23,
        LocalAllyWonder = 24,
        LocalEnemyWonder = 25,
    }
}
