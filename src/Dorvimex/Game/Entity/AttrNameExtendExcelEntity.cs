/*
 * Maps one row of an attribute-name table, keyed by the string in attrId, to an entity that the
 * CSV loader fills from named columns and protobuf-net can serialize. GetMetaName turns attrId
 * into display text through the localization table.
 */
using System;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class AttrNameExtendExcelEntity : DataWithID<String>
    {
        #region 构造器
        public AttrNameExtendExcelEntity()
        {
        }
        #endregion
        #region 静态字段
        /// <summary>
        /// Public and writable, so reassigning it changes the category every instance looks up.
        /// BaseCardExcelEntity uses the same category string when it localizes its parameter names.
        /// </summary>
        public static string s_AttrNameCategory = "AttrNameCategory";
        #endregion

        #region 属性方法

        public override String ID
        {
            get
            {
                return attrId;
            }
        }

        [ProtoBuf.ProtoMember(1)]
        [CSVData("attrId")]
        public String attrId { get; set; }

        [ProtoBuf.ProtoMember(10)]
        [CSVData("iconName")]
        public String iconName { get; set; }

        [ProtoBuf.ProtoMember(20)]
        [CSVData("prefix")]
        public String prefix { get; set; }

        [ProtoBuf.ProtoMember(30)]
        [CSVData("suffix")]
        public String suffix { get; set; }

        public string GetMetaName
        {
            get
            {
                return Localizer.GetLocalization(s_AttrNameCategory, attrId, isShowErrorLog: false);
            }
        }

        #endregion
    }
}
