namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;
    using Dorvimex.Game.Utilities;
    using Dorvimex.SevenSouls.Utilities.Localization;

    /// <summary>
    /// A mission: what must be done (rule, second parameter, amount) and its reward
    /// </summary>
    [ProtoContract]
    public class MissionExcelEntity : DataWithID<int>
    {
        public MissionExcelEntity() { }

        /// <summary>
        /// Rows are keyed by the numeric id column, which also keys the localized name and
        /// description.
        /// </summary>
        public override int ID { get { return id; } }

        [ProtoMember(1)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        /// <summary>
        /// The kind of mission this row is given as
        /// </summary>
        [ProtoMember(10)]
        [CSVData("missionType", Translator = "StringToEnumObject", EnumType = typeof(EMissionType))]
        public EMissionType missionType { get; set; }

        [ProtoMember(20)]
        [CSVData("ruleType", Translator = "StringToEnumObject", EnumType = typeof(EMissionRuleType))]
        public EMissionRuleType ruleType { get; set; }

        /// <summary>
        /// Detail of the rule (a card rarity, a card type...), "None" when any counts
        /// </summary>
        [ProtoMember(30)]
        [CSVData("secondParam")]
        public string secondParam { get; set; }

        /// <summary>
        /// Amount of the rule that must be reached, read as an int from the table.
        /// </summary>
        [ProtoMember(40)]
        [CSVData("requireProgress", Translator = "StringToInt")]
        public int requireProgress { get; set; }

        /// <summary>
        /// Id of the reward (MissionRewardExcel)
        /// </summary>
        [ProtoMember(50)]
        [CSVData("rewardId")]
        public string rewardId { get; set; }

        private static readonly string s_MissionNameCategory = "MissionNameCategory";
        private static readonly string s_MissionDescCategory = "MissionDescCategory";

        /// <summary>
        /// Name and description are not stored in the table; each read looks them up in the
        /// localization categories, with the id written as text as key.
        /// </summary>
        public string name { get { return Localizer.GetLocalization(s_MissionNameCategory, id.ToString(), true); } }
        public string desc { get { return Localizer.GetLocalization(s_MissionDescCategory, id.ToString(), true); } }
    }
}
