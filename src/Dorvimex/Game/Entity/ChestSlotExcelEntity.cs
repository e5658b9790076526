namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;
    using Dorvimex.Game.Utilities;

    /// <summary>
    /// A card slot of a chest type: the rarity it holds and its chance to receive a card
    /// </summary>
    [ProtoContract]
    public class ChestSlotExcelEntity : DataWithID<string>
    {
        public ChestSlotExcelEntity() { }

        /// <summary>
        /// Joins chest type and slot index with an underscore, e.g. type "A" and slot 2 give "A_2".
        /// The pair must be unique per row.
        /// </summary>
        public override string ID { get { return chestType + "_" + slotIndex; } }

        [ProtoMember(10)]
        [CSVData("chestType")]
        public string chestType { get; set; }

        [ProtoMember(20)]
        [CSVData("slotIndex", Translator = "StringToInt")]
        public int slotIndex { get; set; }

        /// <summary>
        /// Parsed from the column text into the CardRarityType enum.
        /// </summary>
        [ProtoMember(30)]
        [CSVData("cardRarityType", Translator = "StringToEnumObject", EnumType = typeof(CardRarityType))]
        public CardRarityType cardRarityType { get; set; }

        [ProtoMember(40)]
        [CSVData("chance", Translator = "StringToInt")]
        public int chance { get; set; }
    }
}
