/*
 * One buff row keyed by buffClass, holding an icon name and a showOnUI flag. The display name and
 * description are not stored; they are fetched through Localizer, using buffClass as the key
 * within two fixed categories.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;
    using Dorvimex.Game.Utilities;
    using Dorvimex.SevenSouls.Utilities.Localization;
    [ProtoContract]
    public class BuffExcelEntity : DataWithID<string>
    {
        public BuffExcelEntity() { }

        public override string ID { get { return buffClass; } }

        [ProtoMember(10)]
        [CSVData("buffClass")]
        public string buffClass { get; set; }

        [ProtoMember(20)]
        [CSVData("iconName")]
        public string iconName { get; set; }

        [ProtoMember(30)]
        [CSVData("showOnUI", Translator = "StringToTFBool")]
        public bool showOnUI { get; set; }

        private static readonly string s_BuffNameCategory = "BattleBuffName";
        private static readonly string s_BuffDescCategory = "BattleBuffDesc";

        /// <summary>
        /// These are computed on every access and carry no ProtoMember tag, so they are never
        /// serialized.
        /// </summary>
        public string buffName { get { return Localizer.GetLocalization(s_BuffNameCategory, buffClass, true); } }
        public string buffDesc { get { return Localizer.GetLocalization(s_BuffDescCategory, buffClass, true); } }
    }
}
