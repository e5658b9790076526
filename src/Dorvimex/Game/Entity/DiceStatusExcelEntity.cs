namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;

    /// <summary>
    /// Icon shown on the dice for a buff that changes the dice
    /// </summary>
    [ProtoContract]
    public class DiceStatusExcelEntity : DataWithID<string>
    {
        public DiceStatusExcelEntity() { }

        /// <summary>
        /// Keyed by the buff class name, so each buff class should have a single row.
        /// </summary>
        public override string ID { get { return buffClass; } }

        [ProtoMember(10)]
        [CSVData("buffClass")]
        public string buffClass { get; set; }

        [ProtoMember(20)]
        [CSVData("iconName")]
        public string iconName { get; set; }
    }
}
