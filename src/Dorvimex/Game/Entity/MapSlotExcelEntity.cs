/*
 * Row describing how a map slot effect is shown: the texture and icon names come from the table,
 * while the name and description are looked up in localization by slot class.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;
    using Dorvimex.SevenSouls.Utilities.Localization;

    /// <summary>
    /// Display data of a map slot effect (keyed by the slot effect class name)
    /// </summary>
    [ProtoContract]
    public class MapSlotExcelEntity : DataWithID<string>
    {
        public MapSlotExcelEntity() { }

        public override string ID { get { return slotClass; } }

        [ProtoMember(10)]
        [CSVData("slotClass")]
        public string slotClass { get; set; }

        [ProtoMember(20)]
        [CSVData("textureName")]
        public string textureName { get; set; }

        [ProtoMember(30)]
        [CSVData("iconName")]
        public string iconName { get; set; }

        private static readonly string s_MapSlotNameCategory = "MapSlotNameCategory";
        private static readonly string s_MapSlotDescCategory = "MapSlotDescCategory";

        /// <summary>
        /// Both texts use slotClass as key in separate categories; they are fetched on every read
        /// and are not serialized, having no ProtoMember.
        /// </summary>
        public string slotName { get { return Localizer.GetLocalization(s_MapSlotNameCategory, slotClass, true); } }
        public string slotDesc { get { return Localizer.GetLocalization(s_MapSlotDescCategory, slotClass, true); } }
    }
}
