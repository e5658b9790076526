/*
 * One AI personality row holds aggressive and defensive ratios, the IDs of the slot-weight set and
 * the deck it uses, and a MinMeetELO to MaxMeetELO range alongside its own AI_ELO. It also holds a
 * card level per rarity, a preferred EWonderType and EAIUsingCardType, and manaPreservedPerTurn.
 * The slotWeightID and usingDeckID values are plain strings that this type never resolves.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using Dorvimex.Core;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;
    using FenleLin;

    /// <summary>
    /// AI個性表格
    /// </summary>
    [ProtoContract]
    public class AI_PersonalityExcelEntity : DataWithID<string>
    {
        public AI_PersonalityExcelEntity() { }

        /// <summary>
        /// Lookups by ID go through personalityID; this row has no separate id column.
        /// </summary>
        public override string ID { get { return personalityID; } }

        [ProtoMember(10)]
        [CSVData("PersonalityID")]
        public string personalityID { get; set; }

        [ProtoMember(15)]
        [CSVData("PersonalityName")]
        public string personalityName { get; set; }

        [ProtoMember(20)]
        [CSVData("AggresiveRatio", Translator = "StringToInt")]
        public int AggresiveRatio { get; set; }

        [ProtoMember(25)]
        [CSVData("DefensiveRatio", Translator = "StringToInt")]
        public int DefensiveRatio { get; set; }

        [ProtoMember(40)]
        [CSVData("SlotWeightID")]
        public string slotWeightID { get; set; }

        /// <summary>
        /// The CSVData column here is DeckID, while the property is named usingDeckID.
        /// </summary>
        [ProtoMember(50)]
        [CSVData("DeckID")]
        public string usingDeckID { get; set; }

        /// <summary>
        /// The ProtoMember tags here leave gaps (60, 65, 70, 75 to 79). protobuf-net reads fields
        /// by tag, so existing numbers must stay fixed and any new field needs an unused one.
        /// </summary>
        [ProtoMember(60)]
        [CSVData("MinMeetELO", Translator = "StringToInt")]
        public int MinMeetELO { get; set; }

        [ProtoMember(65)]
        [CSVData("MaxMeetELO", Translator = "StringToInt")]
        public int MaxMeetELO { get; set; }

        [ProtoMember(70)]
        [CSVData("AI_ELO", Translator = "StringToInt")]
        public int AI_ELO { get; set; }

        [ProtoMember(75)]
        [CSVData("NormalCardLv", Translator = "StringToInt")]
        public int NormalCardLv { get; set; }

        [ProtoMember(76)]
        [CSVData("RareCardLv", Translator = "StringToInt")]
        public int RareCardLv { get; set; }

        [ProtoMember(77)]
        [CSVData("EpicCardLv", Translator = "StringToInt")]
        public int EpicCardLv { get; set; }

        [ProtoMember(78)]
        [CSVData("LegendCardLv", Translator = "StringToInt")]
        public int LegendCardLv { get; set; }

        [ProtoMember(79)]
        [CSVData("CharCardLv", Translator = "StringToInt")]
        public int CharCardLv { get; set; }

        /// <summary>
        /// EnumType tells the StringToEnumObject translator which enum the cell text should become.
        /// </summary>
        [ProtoMember(90)]
        [CSVData("PreferWonderType", Translator = "StringToEnumObject", EnumType = typeof(EWonderType))]
        public EWonderType PreferWonderType { get; set; }

        [ProtoMember(100)]
        [CSVData("AIUsingCardType", Translator = "StringToEnumObject", EnumType = typeof(EAIUsingCardType))]
        public EAIUsingCardType AIUsingCardType { get; set; }
        [ProtoMember(110)]
        [CSVData("ManaPreservedPerTurn", Translator = "StringToInt")]
        public int manaPreservedPerTurn { get; set; }
    }
}
