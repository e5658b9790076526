/*
 * Row for a local notification: its integer id and type come from the table, while its title and
 * content are looked up in localization with the id as text key.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;
    using Dorvimex.Game.Utilities;
    using Dorvimex.SevenSouls.Utilities.Localization;

    /// <summary>
    /// A local notification of the game
    /// </summary>
    [ProtoContract]
    public class NotificationExcelEntity : DataWithID<int>
    {
        public NotificationExcelEntity() { }

        public override int ID { get { return id; } }

        [ProtoMember(1)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoMember(10)]
        [CSVData("type", Translator = "StringToEnumObject", EnumType = typeof(NotificationType))]
        public NotificationType type { get; set; }

        private static readonly string s_NotificationTitleCategory = "NotificationTitleCategory";
        private static readonly string s_NotificationContentCategory = "NotificationContentCategory";

        /// <summary>
        /// Both texts use id.ToString() as key in separate categories; they are fetched on every
        /// read and are not serialized, having no ProtoMember.
        /// </summary>
        public string title { get { return Localizer.GetLocalization(s_NotificationTitleCategory, id.ToString(), true); } }
        public string content { get { return Localizer.GetLocalization(s_NotificationContentCategory, id.ToString(), true); } }
    }
}
