/*
 * Indexes the rarity settings by rarityType after the base load and serves them through a shared
 * Instance.
 */
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;

namespace Dorvimex.Game.Entity
{
    public class CardRarityExcelManager : DataWithIDManager<CardRarityExcelEntity, Int32>
    {
        #region 构造器
        public CardRarityExcelManager()
        {

        }
        #endregion

        public static CardRarityExcelManager Instance = new CardRarityExcelManager();

        private Dictionary<CardRarityType, CardRarityExcelEntity> RarityTable = new Dictionary<CardRarityType, CardRarityExcelEntity>();

        #region 函数方法
        protected override bool Init(bool forceInit = false)
        {
            var ret = base.Init(forceInit);
            foreach (var data in m_list)
            {
                // Uses assignment, not Add, so when two rows share a rarity the later one wins
                // without a log. The table is not cleared first, so a rarity missing from a reload
                // keeps its old row.
                RarityTable[data.rarityType] = data;
            }
            return ret;
        }

        /// <summary>
        /// Returns null for a rarity that has no row.
        /// </summary>
        public CardRarityExcelEntity GetDataByRarity(CardRarityType rarityType)
        {
            if (RarityTable.ContainsKey(rarityType))
            {
                return RarityTable[rarityType];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the live index, not a copy.
        /// </summary>
        public Dictionary<CardRarityType, CardRarityExcelEntity> GetAllDic()
        {
            return RarityTable;
        }

        #endregion
    }
}
