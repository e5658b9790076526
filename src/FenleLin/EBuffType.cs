namespace FenleLin
{
    /// <summary>
    /// The kind of a buff. The buffs of the secret cards lie in one block, from SecretBuff_1 to SecretBuff_15.
    /// </summary>
    public enum EBuffType
    {
        SpiritCard = 1,
        TimeBomb = 2,

        // secret cards
        SecretBuff_1 = 10,
        Helmet = 11,
        Revenge = 12,
        Awake = 13,
        AllayGod = 14,
        AntiRobbery = 15,
        /// <summary>
        /// The block 10 to 24 holds fifteen values. Keep new secret buffs inside it and other buffs
        /// outside.
        /// </summary>
        SecretBuff_15 = 24,

        JohnJoe = 30,
        /// <summary>
        /// From here the values count on from 30: Candy is 31, and so on.
        /// </summary>
        Candy,
        CharacterPassiveSkillDerived,
        CharacterPassiveBuff,
        BlockFunds,
        FatigueBomb,
        TacticCenter,
        SleepWalk,
        Freeze,
        ControlRelated,
        TurnEndModifyMana,
    }
}
