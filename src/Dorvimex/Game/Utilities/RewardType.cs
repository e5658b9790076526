namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The kind of a reward in the tables (column rewardType): a random card, a given card, a chest or an amount.
    /// Gold is called money (chest slots, mail) and coin (the reward tables, MissionRewardFunction): one kind.
    /// </summary>
    public enum RewardType
    {
        card,
        specificCard,
        chest,
        diamond,
        money,
        /// <summary>
        /// An alias sharing money's value 4, so both names parse to one member and missionPoint
        /// still follows as 5.
        /// </summary>
        coin = money,
        missionPoint,
    }
}
