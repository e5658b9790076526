/*
 * One row of the AI slot-weight data: a float weight for one slotType inside the set named by
 * slotWeightID. AI_SlotWeightExcelManager uses those two fields as its two lookup keys.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using Dorvimex.Core;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;

    /// <summary>
    /// AI Slot表
    /// </summary>
    [ProtoContract]
    public class AI_SlotWeightExcelEntity : DataWithID<string>
    {
        public AI_SlotWeightExcelEntity() { }

        /// <summary>
        /// The key is id, not slotWeightID, so rows that share a slotWeightID stay separate entries
        /// in the base manager.
        /// </summary>
        public override string ID { get { return id; } }

        [ProtoMember(1)]
        [CSVData("ID")]
        public string id { get; set; }

        [ProtoMember(15)]
        [CSVData("SlotWeightID")]
        public string slotWeightID { get; set; }

        [ProtoMember(30)]
        [CSVData("SlotType")]
        public string slotType { get; set; }

        [ProtoMember(40)]
        [CSVData("SlotWeight", Translator = "StringToFloat")]
        public float slotWeight { get; set; }
    }
}
