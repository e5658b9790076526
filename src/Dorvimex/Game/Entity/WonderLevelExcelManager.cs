/*
 * Loads per-level wonder rows from CSV and indexes them first by wonder id, then by level. Init
 * lets the base manager fill m_list and then rebuilds levelTable from it. The lookups read only
 * levelTable, so they return null until Init has run. The inner tables are SortedDictionary, so
 * iteration is in ascending level order; the least-level lookup and
 * WonderExcelEntity.GetInfoDescWithPower rely on that order. Each row exposes six float
 * parameters, which the wonder descriptions multiply with the matching power parameters.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class WonderLevelExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// Composite key of wonder id and level joined by an underscore, e.g. "w1" and 3 give
        /// "w1_3".
        /// </summary>
        public override string ID
        {
            get { return wonderID + "_" + wonderLevel; }
        }

        [ProtoMember(10)]
        [CSVDataAttribute("wonderID")]
        public string wonderID { get; set; }
        [ProtoMember(20)]
        [CSVDataAttribute("wonderLevel", Translator = "StringToInt")]
        public int wonderLevel { get; set; }
        [ProtoMember(30)]
        [CSVDataAttribute("manaCost", Translator = "StringToInt")]
        public int manaCost { get; set; }

        [ProtoMember(210)]
        [CSVDataAttribute("param1", Translator = "StringToFloat")]
        public float param1 { get; set; }
        [ProtoMember(220)]
        [CSVDataAttribute("param2", Translator = "StringToFloat")]
        public float param2 { get; set; }
        [ProtoMember(230)]
        [CSVDataAttribute("param3", Translator = "StringToFloat")]
        public float param3 { get; set; }
        [ProtoMember(240)]
        [CSVDataAttribute("param4", Translator = "StringToFloat")]
        public float param4 { get; set; }
        [ProtoMember(250)]
        [CSVDataAttribute("param5", Translator = "StringToFloat")]
        public float param5 { get; set; }
        [ProtoMember(260)]
        [CSVDataAttribute("param6", Translator = "StringToFloat")]
        public float param6 { get; set; }

        /// <summary>
        /// Returns a new six-element list on every read, in param1..param6 order; editing it does
        /// not write back to the row.
        /// </summary>
        public List<float> paramList {
            get {
                List<float> retList = new List<float>();
                retList.Add(param1);
                retList.Add(param2);
                retList.Add(param3);
                retList.Add(param4);
                retList.Add(param5);
                retList.Add(param6);

                return retList;
            }
        }
    }

    public class WonderLevelExcelManager : DataWithIDManager<WonderLevelExcelEntity, string>
    {
        public static WonderLevelExcelManager Instance = new WonderLevelExcelManager();

        private Dictionary<string, SortedDictionary<int, WonderLevelExcelEntity>> levelTable =
            new Dictionary<string, SortedDictionary<int, WonderLevelExcelEntity>>();

        public WonderLevelExcelManager()
        {
        }

        protected override bool Init(bool forceInit = false)
        {
            bool retValue = base.Init(forceInit);
            // The table is replaced rather than cleared, so a forced re-init drops rows no longer
            // present in m_list.
            levelTable = new Dictionary<string, SortedDictionary<int, WonderLevelExcelEntity>>();
            foreach (WonderLevelExcelEntity data in m_list) {
                if (!levelTable.ContainsKey(data.wonderID)) {
                    levelTable.Add(data.wonderID, new SortedDictionary<int, WonderLevelExcelEntity>());
                }

                // A second row with the same id and level is logged and skipped; the first row
                // read stays in the table.
                if (levelTable[data.wonderID].ContainsKey(data.wonderLevel)) {
                    Core.Libraries.DorvimexLogger.LogError(
                        string.Format("WonderLevelExcelManager id={0},level={1} duplicate", data.wonderID, data.wonderLevel));
                }
                else {
                    levelTable[data.wonderID].Add(data.wonderLevel, data);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns null when the id has no table or the table lacks that level.
        /// </summary>
        public WonderLevelExcelEntity GetDataBy_WonderID_Level(string wonderId, int level)
        {
            if (levelTable.ContainsKey(wonderId) && levelTable[wonderId].ContainsKey(level)) {
                return levelTable[wonderId][level];
            }

            return null;
        }

        /// <summary>
        /// Returns the first entry of the sorted table, which is the lowest level. Returns null for
        /// an unknown id or an empty table.
        /// </summary>
        public WonderLevelExcelEntity GetDataBy_wonderID_WithLeastLevel(string wonderId)
        {
            if (levelTable.ContainsKey(wonderId)) {
                foreach(var pair in levelTable[wonderId]) {
                    return pair.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the internal table itself, not a copy, so any change a caller makes alters later
        /// lookups. Returns null for an unknown id.
        /// </summary>
        public SortedDictionary<int, WonderLevelExcelEntity> GetLevelTableWithWonderId(string wonderId)
        {
            if (levelTable.ContainsKey(wonderId)) {
                return levelTable[wonderId];
            }

            return null;
        }
    }
}
