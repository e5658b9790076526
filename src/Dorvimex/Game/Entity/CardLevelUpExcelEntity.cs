/*
 * One card level-up row: for a rarityType and lv, it gives the card pieces and money required and
 * the experience gained. CardLevelUpExcelManager indexes these rows by the rarity and lv pair.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;
    using Dorvimex.Game.Utilities;

    [ProtoContract]
    public class CardLevelUpExcelEntity : DataWithID<int>
    {
        public CardLevelUpExcelEntity() { }

        public override int ID { get { return id; } }

        [ProtoMember(1)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoMember(20)]
        [CSVData("rarityType", EnumType = typeof(CardRarityType), Translator = "StringToEnumObject")]
        public CardRarityType rarityType { get; set; }

        [ProtoMember(30)]
        [CSVData("lv", Translator = "StringToInt")]
        public int lv { get; set; }

        /// <summary>
        /// The property is named requireCardPiece, but its CSVData column is requireCard.
        /// </summary>
        [ProtoMember(40)]
        [CSVData("requireCard", Translator = "StringToInt")]
        public int requireCardPiece { get; set; }

        [ProtoMember(50)]
        [CSVData("requireMoney", Translator = "StringToInt")]
        public int requireMoney { get; set; }

        [ProtoMember(60)]
        [CSVData("AcquireExp", Translator = "StringToInt")]
        public int acquireExp { get; set; }

        /// <summary>
        /// ToString is overridden to return an empty string, so printing a row shows none of its
        /// fields.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }
    }
}
