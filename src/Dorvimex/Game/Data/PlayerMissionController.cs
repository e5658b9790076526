/*
 * Tracks a player's missions in one serialized table keyed by mission key. It also keeps an index
 * by mission type, which most calls rebuild from that table first and which is never serialized.
 * Progress is not applied right away. AddMissionProgress adds amounts up per rule type and second
 * parameter. AbsorbAllMissionProgress later adds those totals to each matching mission, caps each
 * at its required amount, clears the pending totals and returns the missions it changed. Adding
 * and removing missions keeps both tables in step.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Data
{
    [ProtoContract]
    public class PlayerMissionController
    {
        /// <summary>
        /// Derived from generalMissionTable: missions grouped by type and ordered by key.
        /// </summary>
        private Dictionary<EMissionType, SortedDictionary<int, PlayerMissionDBEntity>> byTypeMissionTable;

        [ProtoMember(10)]
        private Dictionary<int, PlayerMissionDBEntity> generalMissionTable;

        /// <summary>
        /// Pending progress, keyed by rule type and then second parameter, holding the summed
        /// amount not yet applied.
        /// </summary>
        private Dictionary<EMissionRuleType, Dictionary<string, int>> storedProgress =
            new Dictionary<EMissionRuleType, Dictionary<string, int>>();

        public PlayerMissionController()
        {
        }

        public PlayerMissionController(Dictionary<int, PlayerMissionDBEntity> missions)
        {
            generalMissionTable = missions;
        }

        /// <summary>
        /// Rebuilds the type index from scratch on every call. It first creates an empty general
        /// table if that table is null, as it is after the parameterless constructor.
        /// </summary>
        private void ParsingFromGeneralToByType()
        {
            if (generalMissionTable == null)
            {
                generalMissionTable = new Dictionary<int, PlayerMissionDBEntity>();
            }

            byTypeMissionTable =
                new Dictionary<EMissionType, SortedDictionary<int, PlayerMissionDBEntity>>();

            foreach (PlayerMissionDBEntity playerMission in generalMissionTable.Values)
            {
                if (!byTypeMissionTable.ContainsKey(playerMission.mission_type))
                {
                    byTypeMissionTable.Add(playerMission.mission_type,
                        new SortedDictionary<int, PlayerMissionDBEntity>());
                }

                byTypeMissionTable[playerMission.mission_type][playerMission.Key] = playerMission;
            }
        }

        /// <summary>
        /// Applies each pending entry through ParseSingleMissionProgress, and the HashSet returns
        /// each touched mission once. Pending entries exist only after AddMissionProgress, which
        /// has already made sure generalMissionTable is not null. Pending totals are discarded once
        /// applied, so a second call with nothing new returns an empty list.
        /// </summary>
        public List<PlayerMissionDBEntity> AbsorbAllMissionProgress()
        {
            HashSet<PlayerMissionDBEntity> resultHashset = new HashSet<PlayerMissionDBEntity>();

            foreach (var kvPair in storedProgress)
            {
                foreach (var progressPair in kvPair.Value)
                {
                    List<PlayerMissionDBEntity> list = ParseSingleMissionProgress(kvPair.Key,
                        progressPair.Value, progressPair.Key);

                    foreach (var mission in list)
                    {
                        resultHashset.Add(mission);
                    }
                }
            }

            storedProgress.Clear();

            return resultHashset.ToList();
        }

        private List<PlayerMissionDBEntity> ParseSingleMissionProgress(
            EMissionRuleType ruleType, int progress, string secondParam)
        {
            List<PlayerMissionDBEntity> resultList = new List<PlayerMissionDBEntity>();

            // Matches on both rule type and second parameter and skips missions with no excel
            // entry. Example: a mission at 8 of a required 10 that receives 3 reaches 11, is
            // capped to 10, and is still returned.
            foreach (var mission in generalMissionTable.Values)
            {
                if (mission.excelEntity != null)
                {
                    if ((mission.excelEntity.ruleType == ruleType)
                        && (mission.excelEntity.secondParam == secondParam))
                    {
                        mission.progress += progress;

                        if (mission.progress > mission.excelEntity.requireProgress)
                        {
                            mission.progress = mission.excelEntity.requireProgress;
                        }

                        resultList.Add(mission);
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// secondParam is a dictionary key, so it must not be null. Example: adding 2 and then 3
        /// for the same rule and parameter leaves 5 pending.
        /// </summary>
        public void AddMissionProgress(EMissionRuleType ruleType, int progress, string secondParam)
        {
            ParsingFromGeneralToByType();

            if (!storedProgress.ContainsKey(ruleType))
            {
                storedProgress.Add(ruleType, new Dictionary<string, int>());
            }

            if (!storedProgress[ruleType].ContainsKey(secondParam))
            {
                storedProgress[ruleType].Add(secondParam, 0);
            }

            storedProgress[ruleType][secondParam] += progress;
        }

        // for debug
        public void PrintStoreProgress()
        {
            DorvimexLogger.Log("%% storedProgress " + storedProgress.Count);
            foreach (var kv in storedProgress)
            {
                DorvimexLogger.Log("%%% " + kv.Key.ToString());
                foreach (var kkvv in kv.Value)
                {
                    DorvimexLogger.Log("%%%% " + kkvv.Key + "/" + kkvv.Value);
                }
            }
        }

        public PlayerMissionDBEntity GetMission(int missionKey)
        {
            ParsingFromGeneralToByType();

            if (generalMissionTable.ContainsKey(missionKey))
            {
                return generalMissionTable[missionKey];
            }

            return null;
        }

        /// <summary>
        /// Returns an inner dictionary of the index just rebuilt, so it won't reflect missions
        /// added or removed by later calls. An unknown type yields a new empty dictionary that is
        /// not stored.
        /// </summary>
        public SortedDictionary<int, PlayerMissionDBEntity> GetMissionsByType(EMissionType missionType)
        {
            ParsingFromGeneralToByType();

            if (byTypeMissionTable.ContainsKey(missionType))
            {
                return byTypeMissionTable[missionType];
            }
            else
            {
                return new SortedDictionary<int, PlayerMissionDBEntity>();
            }
        }

        /// <summary>
        /// A duplicate key returns false and leaves both tables unchanged; otherwise the mission
        /// goes into the general table and into its type group.
        /// </summary>
        public bool AddNewMission(PlayerMissionDBEntity mission)
        {
            ParsingFromGeneralToByType();

            if (generalMissionTable.ContainsKey(mission.Key))
            {
                return false;
            }

            generalMissionTable.Add(mission.Key, mission);

            if (!byTypeMissionTable.ContainsKey(mission.mission_type))
            {
                byTypeMissionTable.Add(mission.mission_type,
                    new SortedDictionary<int, PlayerMissionDBEntity>());
            }

            byTypeMissionTable[mission.mission_type][mission.Key] = mission;

            return true;
        }

        /// <summary>
        /// An unknown key is ignored.
        /// </summary>
        public void RemoveMission(int missionKey)
        {
            ParsingFromGeneralToByType();

            if (generalMissionTable.ContainsKey(missionKey))
            {
                PlayerMissionDBEntity mission = generalMissionTable[missionKey];

                if (byTypeMissionTable.ContainsKey(mission.mission_type) &&
                    byTypeMissionTable[mission.mission_type].ContainsKey(missionKey))
                {
                    byTypeMissionTable[mission.mission_type].Remove(missionKey);
                }

                generalMissionTable.Remove(missionKey);
            }
        }
    }
}
