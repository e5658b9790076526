namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;
    using Dorvimex.Game.Utilities;

    /// <summary>
    /// One reward item (money, diamonds, a card, a chest...) used by missions and mails
    /// </summary>
    [ProtoContract]
    public class RewardContentExcelEntity : DataWithID<string>
    {
        public RewardContentExcelEntity() { }

        /// <summary>
        /// Keyed by the string id that MissionRewardExcelEntity.contentList entries refer to.
        /// </summary>
        public override string ID { get { return id; } }

        [ProtoMember(1)]
        [CSVData("id")]
        public string id { get; set; }

        [ProtoMember(10)]
        [CSVData("rewardType", Translator = "StringToEnumObject", EnumType = typeof(RewardType))]
        public RewardType rewardType { get; set; }

        /// <summary>
        /// Chest type given by a chest reward ("None" otherwise)
        /// </summary>
        [ProtoMember(20)]
        [CSVData("chestType")]
        public string chestType { get; set; }

        /// <summary>
        /// Rarity of a random card reward (None otherwise)
        /// </summary>
        [ProtoMember(30)]
        [CSVData("cardType", Translator = "StringToEnumObject", EnumType = typeof(CardRarityType))]
        public CardRarityType cardType { get; set; }

        [ProtoMember(40)]
        [CSVData("specificCardId", Translator = "StringToInt")]
        public int specificCardId { get; set; }

        /// <summary>
        /// Amount given of this reward, read as an int.
        /// </summary>
        [ProtoMember(50)]
        [CSVData("rewardQuantity", Translator = "StringToInt")]
        public int rewardQuantity { get; set; }
    }
}
