namespace FenleLin
{
    /// <summary>
    /// The gods that possess players: the good gods are positive, the bad gods negative
    /// (BuffCarrier.AddBuff tests godKey &lt; 0). The clans are the races (BattlePlayerInfo.belongRace)
    /// of the two sides of a battle; the even one is shown on the left.
    /// </summary>
    public enum EGodType
    {
        None = 0,

        Angel = 1,
        Wealth = 2,
        Fortune = 3,
        Fairy = 4,

        Demon = -1,
        Poor = -2,
        Weak = -3,

        /// <summary>
        /// The clans are positive too, so a test of the sign alone counts them among the good gods.
        /// </summary>
        Clan_BEAST = 100,
        Clan_UNDEAD = 101,
    }
}
