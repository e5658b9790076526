/*
 * One row of the AI play-order data, keyed by id and serializable with protobuf-net.
 * AI_ComboListExcelManager groups the rows that share a DeckID.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using Dorvimex.Core;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;

    /// <summary>
    /// AI出牌順序表
    /// </summary>
    [ProtoContract]
    public class AI_ComboListExcelEntity : DataWithID<string>
    {
        public AI_ComboListExcelEntity() { }

        /// <summary>
        /// ID returns id, so each row is looked up by its id column, and many rows can carry the
        /// same DeckID.
        /// </summary>
        public override string ID { get { return id; } }

        [ProtoMember(1)]
        [CSVData("ID")]
        public string id { get; set; }

        [ProtoMember(10)]
        [CSVData("DeckID")]
        public string DeckID { get; set; }

        [ProtoMember(20)]
        [CSVData("Combo")]
        public string Combo { get; set; }
    }
}
