/*
 * Holds one row of per-rarity settings, a standardLevel and two deck columns, keyed by integer id
 * and filled from CSV, with protobuf-net tags for serialization. CardRarityExcelManager indexes
 * these rows by rarityType.
 */
using System;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class CardRarityExcelEntity : DataWithID<Int32>
    {
        #region 构造器
        public CardRarityExcelEntity()
        {
        }
        #endregion

        #region 属性方法
        public override int ID
        {
            get
            {
                return id;
            }
        }

        [ProtoBuf.ProtoMember(1)]
        [CSVData("id", Translator = "StringToInt")]
        public Int32 id { get; set; }

        [ProtoBuf.ProtoMember(20)]
        [CSVData("rarityType", Translator = "StringToEnumObject", EnumType = typeof(CardRarityType))]
        public CardRarityType rarityType { get; set; }

        [ProtoBuf.ProtoMember(25)]
        [CSVData("standardLevel", Translator = "StringToInt")]
        public Int32 standardLevel { get; set; }

        /// <summary>
        /// Read as plain integers; nothing here checks them against each other.
        /// </summary>
        [ProtoBuf.ProtoMember(30)]
        [CSVData("singleCardAllowInDeck", Translator = "StringToInt")]
        public Int32 singleCardAllowInDeck { get; set; }

        [ProtoBuf.ProtoMember(40)]
        [CSVData("allCardAllowInDeck", Translator = "StringToInt")]
        public Int32 allCardAllowInDeck { get; set; }

        #endregion

        /// <summary>
        /// Returns an empty string, so a logged row shows nothing.
        /// </summary>
        public override string ToString()
        {
            return String.Empty;
        }
    }
}
