/*
 * Holds the asset names for one character card (a model, a character icon, active and passive
 * skill icons and a vs icon), keyed by charCardId, filled from CSV and tagged for protobuf-net.
 */
using System;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class CharCardExtendExcelEntity : DataWithID<int>
    {
        #region 构造器
        public CharCardExtendExcelEntity()
        {
        } 

        #endregion

        #region 属性方法

        public override int ID
        {
            get
            {
                return charCardId;
            }
        }

        /// <summary>
        /// ID returns this value, so rows with the same charCardId share one key. The ProtoMember
        /// numbers are the serialized tags and must stay fixed for stored data to keep reading.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        [CSVData("charCardId", Translator ="StringToInt")]
        public int charCardId { get; set; }

        [ProtoBuf.ProtoMember(10)]
        [CSVData("modelName")]
        public string modelName { get; set; }

        [ProtoBuf.ProtoMember(20)]
        [CSVData("characterIconName")]
        public string characterIconName { get; set; }

        [ProtoBuf.ProtoMember(30)]
        [CSVData("activeSkillIconName")]
        public String activeSkillIconName { get; set; }

        [ProtoBuf.ProtoMember(40)]
        [CSVData("passiveSkillIconName")]
        public String passiveSkillIconName { get; set; }

        [ProtoBuf.ProtoMember(50)]
        [CSVData("vsIconName")]
        public String vsIconName { get; set; }


        #endregion


    }
}
