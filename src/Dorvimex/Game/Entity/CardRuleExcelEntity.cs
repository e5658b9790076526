/*
 * Holds one display rule for a card, identified by a rule group and a value within it, with a
 * picture name and two hide flags read from CSV. Its text comes from the localization table, keyed
 * by the group alone for the meta string and by the combined ID for the display string.
 */
using System;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class CardRuleExcelEntity : DataWithID<String>
    {
        #region 构造器
        public CardRuleExcelEntity()
        {
        }
        #endregion

        private static string s_CardRuleCategory = "CardRuleCategory";
        #region 属性方法

        public override String ID
        {
            get
            {
                // Group "Area" with value "V" gives "Area_V", which is the key GetDisplayString
                // looks up.
                return ruleType + "_" + typeValue;
            }
        }

        [ProtoBuf.ProtoMember(10)]
        [CSVData("ruleType")]
        public String ruleType { get; set; }

        [ProtoBuf.ProtoMember(20)]
        [CSVData("typeValue")]
        public String typeValue { get; set; }

        [ProtoBuf.ProtoMember(30)]
        [CSVData("pic")]
        public String pic { get; set; }

        [ProtoBuf.ProtoMember(40)]
        [CSVData("hideInBattle", Translator = "StringToTFBool")]
        public bool hideInBattle { get; set; }

        [ProtoBuf.ProtoMember(50)]
        [CSVData("hideRangeText", Translator = "StringToTFBool")]
        public bool hideRangeText { get; set; }

        public string GetRuleMetaString()
        {
            return Localizer.GetLocalization(s_CardRuleCategory, ruleType.ToString());
        }

        public string GetDisplayString()
        {
            return Localizer.GetLocalization(s_CardRuleCategory, ID.ToString());
        }
        public string GetDisplayString(int param)
        {
            string str = Localizer.GetLocalization(s_CardRuleCategory, ID.ToString());
            // Formatting happens only when the text contains {0}; text without it is returned as
            // is. Text that has {0} must not carry other format items or stray braces, or
            // string.Format throws.
            if (str.Contains("{0}"))
            {
                return string.Format(str, param.ToString());
            }
            else
            {
                return str;
            }
        }

        #endregion
    }
}
