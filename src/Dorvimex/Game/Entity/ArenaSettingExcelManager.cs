/*
 * Indexes arena setting rows by arenaLv and then by connectionType. It offers two lookups: one by
 * arena level directly, and one that first turns an ELO into an arena level through
 * ArenaExcelManager. Both lookups read arenaLvToMapNameDic, which Init fills from m_list, and both
 * return null when either key is missing.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using System.Collections.Generic;
    using Dorvimex.Game.Utilities;

    public class ArenaSettingExcelManager : DataWithIDManager<ArenaSettingExcelEntity, int>
    {
        public static ArenaSettingExcelManager Instance = new ArenaSettingExcelManager();
        public Dictionary<int, Dictionary<EBattleConnectionType, ArenaSettingExcelEntity>> arenaLvToMapNameDic = new Dictionary<int, Dictionary<EBattleConnectionType, ArenaSettingExcelEntity>>();

        protected override bool Init(bool forceInit = false)
        {
            bool isInitSucceseed = base.Init(forceInit);
            foreach (ArenaSettingExcelEntity data in m_list)
            {
                if (!arenaLvToMapNameDic.ContainsKey(data.arenaLv))
                {
                    arenaLvToMapNameDic.Add(data.arenaLv, new Dictionary<EBattleConnectionType, ArenaSettingExcelEntity>());
                }
                // This uses indexer assignment, not Add. When two rows share arenaLv and
                // connectionType, the later row in m_list overwrites the earlier one without
                // throwing.
                arenaLvToMapNameDic[data.arenaLv][data.connectionType] = data;   
            }
            return isInitSucceseed;
        }

        public ArenaSettingExcelEntity GetMapFileNameByArenaLv(int arenaLv, EBattleConnectionType connectionType)
        {
            if(arenaLvToMapNameDic.ContainsKey(arenaLv) && arenaLvToMapNameDic[arenaLv].ContainsKey(connectionType))
            {
                return arenaLvToMapNameDic[arenaLv][connectionType];
            }
            return null;
        }

        public ArenaSettingExcelEntity GetMapFileNameByElo(int elo, EBattleConnectionType connectionType)
        {
            // The arena row for the ELO comes from ArenaExcelManager. Its arenaLv is then looked
            // up exactly as in GetMapFileNameByArenaLv.
            ArenaExcelEntity arenaData = ArenaExcelManager.Instance.GetDataByELO(elo);
            int arenaLv = arenaData.arenaLv;
            if (arenaLvToMapNameDic.ContainsKey( arenaLv) && arenaLvToMapNameDic[ arenaLv].ContainsKey(connectionType))
            {
                return arenaLvToMapNameDic[ arenaLv][connectionType];
            }
            return null;
        }
    }
}
