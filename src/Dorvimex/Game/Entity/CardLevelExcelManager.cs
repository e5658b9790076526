/*
 * Builds a per-card index of level rows after the base load, so a row can be fetched by card ID
 * and level or by the card's lowest level. BaseCardExcelEntity reaches it through the static
 * Instance to fill level descriptions.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;

namespace Dorvimex.Game.Entity
{
    public class CardLevelExcelManager : DataWithIDManager<CardLevelExcelEntity, string>
    {
        #region 构造器
        public CardLevelExcelManager()
        {

        }
        #endregion
        public static CardLevelExcelManager Instance = new CardLevelExcelManager();
        /// <summary>
        /// Maps a card ID to its levels. The inner SortedDictionary keeps the levels in ascending
        /// order.
        /// </summary>
        private Dictionary<int, SortedDictionary<int, CardLevelExcelEntity>> levelTable = new Dictionary<int, SortedDictionary<int, CardLevelExcelEntity>>();
        #region 函数方法
        protected override bool Init(bool forceInit = false)
        {
            var ret = base.Init(forceInit);
            // Replaced on every Init, forced or not, so a reload drops rows that no longer exist.
            levelTable = new Dictionary<int, SortedDictionary<int, CardLevelExcelEntity>>();
            foreach(var data in m_list)
            {
                if(!levelTable.ContainsKey(data.cardID))
                {
                    levelTable.Add(data.cardID, new SortedDictionary<int, CardLevelExcelEntity>());
                }
                // When a card ID and level repeat, the first row stays indexed and each later one
                // is logged and skipped.
                if(levelTable[data.cardID].ContainsKey(data.cardLevel))
                {
                    DorvimexLogger.LogError(String.Format("CardLevelExcelManager id={0},level={1} duplicate", data.cardID, data.cardLevel));
                    continue;
                }
                levelTable[data.cardID].Add(data.cardLevel, data);
            }
            return ret;
        }

        public CardLevelExcelEntity GetDataBy_CardID_Level(int cardId,int level)
        {
            if(levelTable.ContainsKey(cardId) && levelTable[cardId].ContainsKey(level))
            {
               return levelTable[cardId][level];
            }
            return null;
        }
        public CardLevelExcelEntity GetDataBy_CardID_WithLeastLevel(int cardId)
        {
            if (levelTable.ContainsKey(cardId))
            {
                // A SortedDictionary enumerates in ascending key order, so the first pair is the
                // lowest level: levels 3, 1 and 2 give level 1. A card whose level set is empty
                // gives null.
                foreach (var pair in levelTable[cardId])
                {
                    return pair.Value;
                }
            }
            return null;
        }
        #endregion
    }
}
