using Dorvimex.Core.Libraries;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Data
{
    /// <summary>
    /// A big group data container that holds
    /// info from all 3 resource: raw+randomed+slot
    /// + Player: player data
    /// + chestBase: base raw data:
    ///     chestAmount: intermediate (imperfect final) data
    /// + chestInfo:class information only, not exactly related to chest. May meld this class into one unit.
    /// + chestSlotTable: template data
    /// + cardCountOfRarity: count only variable, not exactly counting for randomnization
    /// + intermediateRewardTable: group of intermediate rewards
    /// + finalCountOfSlots: use for matching card, not exactly related to the chest.
    /// + chestRewardDBTable: group of final reward result
    /// + selectableCardTable: group of final detail for selectables
    /// + changeableCardTable: group of final detail for changables
    /// </summary>
    public class IntermediateChestDBGroup {
		//Player
		public PlayerData playerData;

		//chest
		public ChestDBEntity chestBaseData;
        public ChestInfoExcelEntity chestInfo;
        /// <summary>
        /// Sorted, so slots are visited in ascending key order.
        /// </summary>
        public SortedDictionary<int, ChestSlotExcelEntity> chestSlotTable;
		
        public Dictionary<CardRarityType, int> cardCountOfRarity;
        public Dictionary<int, int> cardCountOfSlots;
		
        public Dictionary<int, SingleIntermediateReward> intermediateRewardTable;
        /// <summary>
        /// The reward, selectable and changeable tables share keys. GetEssentialData looks up the
        /// last two by each reward key.
        /// </summary>
        public Dictionary<int, Game.EntityData.ChestRewardDBEntity> chestRewardDBTable;
        public Dictionary<int, List<ChestSelectableRewardDBEntity>> selectableCardTable;
        public Dictionary<int, List<ChestChangableRewardDBEntity>> changeableCardTable;
        public Dictionary<CardRarityType, Dictionary<int, int>> finalCountOfSlots;

        /// <summary>
        /// Requires chestRewardDBTable, selectableCardTable and changeableCardTable to be non-null.
        /// The chest and reward entities go into the output as the same references, not copies.
        /// </summary>
        public ChestEssentialRewardData GetEssentialData() {
            //client: chest
            ChestEssentialRewardData output = new ChestEssentialRewardData() {
                chestBaseData = chestBaseData,
                chestRewardDBTable = new Dictionary<int, SingleChestEssentialReward>()
            };
            foreach (var pair in chestRewardDBTable) {
                // This logs once per reward on every call.
                DorvimexLogger.Log("ChestReward = " + pair.Key + pair.Value.ToString());
                //client: each reward
                SingleChestEssentialReward rewardData = new SingleChestEssentialReward() {
                    rewardData = pair.Value
                };
                //client: selectable table
                if (selectableCardTable.ContainsKey(pair.Key)) {
                    // Keyed by each entity's Key. Two entities with the same Key make ToDictionary
                    // throw.
                    rewardData.selectableCardTable = selectableCardTable[pair.Key].ToDictionary(a => a.Key);
                }

                //client: changable table
                if (changeableCardTable.ContainsKey(pair.Key)) {
                    rewardData.changeableCardTable = changeableCardTable[pair.Key].ToDictionary(a => a.Key);
                }
                #region AGAIN_POLISH
                // Source keys are unique, so each key is added once. The check keeps Add from
                // throwing on a repeat.
                if (!output.chestRewardDBTable.ContainsKey(pair.Key)) {
                    DorvimexLogger.Log("ChestReward add " + pair.Key);
                    output.chestRewardDBTable.Add(pair.Key, rewardData);
                }
                #endregion  AGAIN_POLISH
            }
            return output;
        }

        /// <summary>
        /// Logging only. Assumes chestBaseData and all three tables are non-null.
        /// </summary>
        public void PrintDBData() {
            DorvimexLogger.Log("======= chest =======");
            DorvimexLogger.Log(chestBaseData.ToString());

            DorvimexLogger.Log("======= rewards =======");
            foreach (var pair in chestRewardDBTable) {
                DorvimexLogger.Log(pair.Key + "=>" + pair.Value.ToString());
            }

            DorvimexLogger.Log("======= selectable =======");
            foreach (var pair in selectableCardTable) {
                DorvimexLogger.Log(pair.Key + "--");
                foreach (var it in pair.Value) {
                    DorvimexLogger.Log("    " + it.ToString());
                }
            }

            DorvimexLogger.Log("======= changeable =======");
            foreach (var pair in changeableCardTable) {
                DorvimexLogger.Log(pair.Key + "--");
                foreach (var it in pair.Value) {
                    DorvimexLogger.Log("    " + it.ToString());
                }
            }
        }
	}


	/// <summary>
	/// Single reward to extract info from excelEntity
	/// + mainly quantity property
	/// </summary>
	public class SingleIntermediateReward {
		public IntermediateRewardType rewardType;
		public int quantity;
		public int param1;
		public List<int> additionalCardId;
	}
}
