/*
 * Holds one card's stats at one level: mana cost, cool-down and six float parameters, filled from
 * CSV columns and serialized with protobuf-net. Rows are keyed by a composite string of card ID
 * and level. The six parameters feed the {p1}..{p6} placeholders of card descriptions.
 */
using System;
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{

    [ProtoBuf.ProtoContract]
    public class CardLevelExcelEntity : DataWithID<String>
    {
        public CardLevelExcelEntity()
        {
        }

        #region 属性方法
        /// <summary>
        /// Card 1001 at level 3 gives "1001_3"; the underscore keeps 1_23 and 12_3 apart.
        /// </summary>
        public override String ID
        {
            get
            {
                return this.cardID + "_" + this.cardLevel;
            }
        }

        [ProtoBuf.ProtoMember(10)]
        [CSVData("cardID", Translator = "StringToInt")]
        public int cardID { get; set; }

        [ProtoBuf.ProtoMember(20)]
        [CSVData("cardLevel", Translator = "StringToInt")]
        public int cardLevel { get; set; }

        [ProtoBuf.ProtoMember(30)]
        [CSVData("manaCost", Translator = "StringToInt")]
        public int manaCost { get; set; }

        [ProtoBuf.ProtoMember(40)]
        [CSVData("coolDown", Translator = "StringToInt")]
        public int coolDown { get; set; }

        [ProtoBuf.ProtoMember(210)]
        [CSVData("param1", Translator = "StringToFloat")]
        public Single param1 { get; set; }

        [ProtoBuf.ProtoMember(220)]
        [CSVData("param2", Translator = "StringToFloat")]
        public Single param2 { get; set; }

        [ProtoBuf.ProtoMember(230)]
        [CSVData("param3", Translator = "StringToFloat")]
        public Single param3 { get; set; }

        [ProtoBuf.ProtoMember(240)]
        [CSVData("param4", Translator = "StringToFloat")]
        public Single param4 { get; set; }

        [ProtoBuf.ProtoMember(250)]
        [CSVData("param5", Translator = "StringToFloat")]
        public Single param5 { get; set; }

        [ProtoBuf.ProtoMember(260)]
        [CSVData("param6", Translator = "StringToFloat")]
        public Single param6 { get; set; }

        /// <summary>
        /// Returns a new list of six values on each read, in param1..param6 order. Index i fills
        /// placeholder {p(i+1)}, so reordering the list changes which value each description shows.
        /// </summary>
        public List<Single> paramList
        {
            get
            {
                List<Single> ret = new List<Single>();
                ret.Add(param1);
                ret.Add(param2);
                ret.Add(param3);
                ret.Add(param4);
                ret.Add(param5);
                ret.Add(param6);
                return ret;
            }
        }

        #endregion
    }
}
