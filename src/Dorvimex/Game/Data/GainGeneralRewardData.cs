using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Data
{
    /// <summary>
    /// A reward described in general terms (a random card of a rarity, a specific card, a chest, money...),
    /// turned into final rewards by MissionRewardFunction
    /// </summary>
    [ProtoContract]
    public class GainGeneralRewardData
    {
        [ProtoMember(10)]
        public RewardType rewardType;
        /// <summary>
        /// Chest rewards are not converted from this class; GenerateMissionRewards only logs an
        /// error for them.
        /// </summary>
        [ProtoMember(20)]
        public string chestType;
        /// <summary>
        /// Rarity drawn from for RewardType.card; specificCardId is read only for
        /// RewardType.specificCard.
        /// </summary>
        [ProtoMember(30)]
        public CardRarityType cardType;
        [ProtoMember(40)]
        public int specificCardId;
        [ProtoMember(50)]
        public int rewardQuantity;
    }
}
