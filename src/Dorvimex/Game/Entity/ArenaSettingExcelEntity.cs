/*
 * One arena setting row keyed by id: the map file, island name and background name for an arenaLv
 * under one connectionType. ArenaSettingExcelManager indexes these rows by arenaLv and then
 * connectionType.
 */
using Dorvimex.Core.Data;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using FenleLin;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class ArenaSettingExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// Because rows are keyed by id, several rows can share an arenaLv; the manager keeps one
        /// row per pair of arenaLv and connectionType.
        /// </summary>
        public override int ID { get { return id; } }

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoMember(20)]
        [CSVData("arenaLv", Translator = "StringToInt")]
        public int arenaLv { get; set; }

        [ProtoMember(30)]
        [CSVData("mapFileName")]
        public string mapFileName { get; set; }

        [ProtoMember(32)]
        [CSVData("islandName")]
        public string islandName { get; set; }

        [ProtoMember(34)]
        [CSVData("bgName")]
        public string bgName { get; set; }
        
        [ProtoMember(40)]
        [CSVData("connectionType", Translator = "StringToEnumObject", EnumType = typeof(EBattleConnectionType))]
        public EBattleConnectionType connectionType { get; set; }
    }
}
