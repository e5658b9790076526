/*
 * One row of the AI deck data: a CardID placed at a CardOrder within the deck named by DeckID,
 * plus a float Threshold. AI_UsingDeckExcelManager groups these rows by DeckID.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using Dorvimex.Core;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;

    /// <summary>
    /// AI牌組表格
    /// </summary>
    [ProtoContract]
    public class AI_UsingDeckExcelEntity : DataWithID<string>
    {
        public AI_UsingDeckExcelEntity() { }

        /// <summary>
        /// The row is keyed by id, so one DeckID can span many rows.
        /// </summary>
        public override string ID { get { return id; } }

        [ProtoMember(1)]
        [CSVData("ID")]
        public string id { get; set; }

        [ProtoMember(10)]
        [CSVData("DeckID")]
        public string DeckID { get; set; }

        /// <summary>
        /// CardOrder is only stored here. The manager keeps rows in m_list order and does not sort
        /// them by this value.
        /// </summary>
        [ProtoMember(20)]
        [CSVData("CardOrder", Translator = "StringToInt")]
        public int CardOrder { get; set; }

        [ProtoMember(30)]
        [CSVData("CardID", Translator = "StringToInt")]
        public int CardID { get; set; }

        [ProtoMember(50)]
        [CSVData("Threshold", Translator = "StringToFloat")]
        public float Threshold { get; set; }
    }
}
