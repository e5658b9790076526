/*
 * Holds one row of a table that gives a strength value for each rarity and level pair. The row is
 * keyed by its own integer id and serialized with protobuf-net.
 */
using System;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class CardLevelTransExcelEntity : DataWithID<Int32>
    {
        #region 构造器
        public CardLevelTransExcelEntity()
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

        /// <summary>
        /// Together, lv and rarityType form the lookup key in CardLevelTransExcelManager; id is not
        /// used there.
        /// </summary>
        [ProtoBuf.ProtoMember(25)]
        [CSVData("lv", Translator = "StringToInt")]
        public Int32 lv { get; set; }

        [ProtoBuf.ProtoMember(30)]
        [CSVData("strength", Translator = "StringToFloat")]
        public Single strength{ get; set; }

        #endregion

        /// <summary>
        /// Used in the manager's duplicate log, producing text such as "[CardLevelStrength]: id=5,
        /// rarityType = None, lv = 2, strength =1.5".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[CardLevelStrength]: id={0}, rarityType = {1}, lv = {2}, strength ={3}", this.id, this.rarityType, this.lv, this.strength);
        }
    }
}
