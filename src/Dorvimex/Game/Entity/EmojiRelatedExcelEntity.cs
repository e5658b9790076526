namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;

    /// <summary>
    /// An emoji of a character
    /// </summary>
    [ProtoContract]
    public class EmojiRelatedExcelEntity : DataWithID<string>
    {
        public EmojiRelatedExcelEntity() { }

        /// <summary>
        /// The key is the ID column, read as text.
        /// </summary>
        public override string ID { get { return id; } }

        [ProtoMember(10)]
        [CSVData("ID")]
        public string id { get; set; }

        /// <summary>
        /// Image name of the character card the emoji belongs to
        /// </summary>
        [ProtoMember(20)]
        [CSVData("CharacterType")]
        public string CharacterType { get; set; }

        /// <summary>
        /// Emoji kind (Happy, Angry, Evil, Idle, Mess, Sad, Shock)
        /// </summary>
        [ProtoMember(30)]
        [CSVData("emojiType")]
        public string emojiType { get; set; }
    }
}
