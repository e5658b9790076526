/*
 * Loads per-power wonder rows from CSV and indexes them first by wonder id, then by power, the
 * same way the level table is indexed. Init fills m_list through the base manager and then
 * rebuilds powerTable, so the lookups return null until it has run. The inner SortedDictionary
 * keeps powers in ascending order. The six float parameters are multiplied with the level
 * parameters when wonder descriptions are built.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class WonderPowerExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// Composite key of wonder id and power joined by an underscore, e.g. "w1" and 2 give
        /// "w1_2".
        /// </summary>
        public override string ID
        {
            get { return wonderID + "_" + wonderPower; }
        }

        [ProtoMember(10)]
        [CSVDataAttribute("wonderID")]
        public string wonderID { get; set; }
        [ProtoMember(20)]
        [CSVDataAttribute("wonderPower", Translator = "StringToInt")]
        public int wonderPower { get; set; }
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
        /// not change the row.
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

    public class WonderPowerExcelManager : DataWithIDManager<WonderPowerExcelEntity, string>
    {
        public static WonderPowerExcelManager Instance = new WonderPowerExcelManager();

        private Dictionary<string, SortedDictionary<int, WonderPowerExcelEntity>> powerTable =
      new Dictionary<string, SortedDictionary<int, WonderPowerExcelEntity>>();

        public WonderPowerExcelManager()
        {
        }

        protected override bool Init(bool forceInit = false)
        {
            bool retValue = base.Init(forceInit);
            // The table is replaced rather than cleared, so a forced re-init starts from the
            // current m_list only.
            powerTable = new Dictionary<string, SortedDictionary<int, WonderPowerExcelEntity>>();
            foreach (WonderPowerExcelEntity data in m_list) {
                if (!powerTable.ContainsKey(data.wonderID)) {
                    powerTable.Add(data.wonderID, new SortedDictionary<int, WonderPowerExcelEntity>());
                }

                // A repeated id and power pair is logged and skipped; the first row stays in the
                // table.
                if (powerTable[data.wonderID].ContainsKey(data.wonderPower)) {
                    Core.Libraries.DorvimexLogger.LogError(
                        string.Format("WonderPowerExcelManager id={0},level={1} duplicate", data.wonderID, data.wonderPower));
                }
                else {
                    powerTable[data.wonderID].Add(data.wonderPower, data);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns null when the id has no table or the table lacks that power.
        /// </summary>
        public WonderPowerExcelEntity GetDataBy_WonderID_Power(string wonderId, int power)
        {
            if (powerTable.ContainsKey(wonderId) && powerTable[wonderId].ContainsKey(power)) {
                return powerTable[wonderId][power];
            }

            return null;
        }

        /// <summary>
        /// Returns the first entry of the sorted power table, which is the lowest power. Returns
        /// null for an unknown id or an empty table.
        /// </summary>
        public WonderPowerExcelEntity GetDataBy_wonderID_WithLeastLevel(string wonderId)
        {
            if (powerTable.ContainsKey(wonderId)) {
                foreach (var pair in powerTable[wonderId]) {
                    return pair.Value;
                }
            }

            return null;
        }
    }
}
