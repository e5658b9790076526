/*
 * Re-indexes the strength rows by rarity and then by level after each base load. Callers can fetch
 * one row by rarity and level or read the whole index. The first row for each pair wins, and each
 * later duplicate is logged and skipped.
 */
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class CardLevelTransExcelManager : DataWithIDManager<CardLevelTransExcelEntity, int>
    {
        #region 构造器
        public CardLevelTransExcelManager()
        {

        }
        #endregion

        public static CardLevelTransExcelManager Instance = new CardLevelTransExcelManager();

        /// <summary>
        /// Cleared rather than replaced on Init, so a reference obtained earlier from GetAllDic
        /// sees the rebuilt contents.
        /// </summary>
        private Dictionary<CardRarityType, Dictionary<int, CardLevelTransExcelEntity>> RarityTable = new Dictionary<CardRarityType, Dictionary<int, CardLevelTransExcelEntity>>();

        #region 函数方法
        protected override bool Init(bool forceInit = false)
        {
            var ret = base.Init(forceInit);
            RarityTable.Clear();
            foreach (var data in m_list)
            {
                if(!RarityTable.ContainsKey(data.rarityType))
                {
                    RarityTable.Add(data.rarityType, new Dictionary<int, CardLevelTransExcelEntity>());
                    // A new rarity bucket cannot already hold this level, so the first row goes
                    // straight in without a duplicate check.
                    RarityTable[data.rarityType].Add(data.lv, data);
                }
                else
                {
                    if(RarityTable[data.rarityType].ContainsKey(data.lv))
                    {
                        DorvimexLogger.LogError("CardLevelTransExcelEntity contains duplicated data:" + data.ToString());
                        continue;
                    }
                    else
                    {
                        RarityTable[data.rarityType].Add(data.lv, data);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns null when either the rarity or the level is absent.
        /// </summary>
        public CardLevelTransExcelEntity GetDataByRarityAndLevel(CardRarityType rarityType,int lv)
        {
            if (RarityTable.ContainsKey(rarityType) && RarityTable[rarityType].ContainsKey(lv))
            {
                return RarityTable[rarityType][lv];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the live index, not a copy, so changes a caller makes alter what
        /// GetDataByRarityAndLevel returns.
        /// </summary>
        public Dictionary<CardRarityType, Dictionary<int, CardLevelTransExcelEntity>> GetAllDic()
        {
            return RarityTable;
        }

        #endregion
    }
}
