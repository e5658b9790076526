/*
 * Builds two indexes over the level-up rows after base.Init: one keyed by rarity and lv together,
 * and one holding the lowest-lv row for each rarity. The getters read only these indexes.
 * GetNextLevelDataByRarityLv uses them to find the row for the level after a given one.
 */
namespace Dorvimex.Game.Entity
{
    using System;
    using System.Collections.Generic;
    using Dorvimex.Core.Data;
    using Dorvimex.Game.Utilities;

    public class CardLevelUpExcelManager : DataWithIDManager<CardLevelUpExcelEntity, int>
    {
        public static CardLevelUpExcelManager Instance = new CardLevelUpExcelManager();

        /// <summary>
        /// Tuple keys compare by value, so a fresh Tuple with the same rarity and lv finds the
        /// stored row.
        /// </summary>
        private Dictionary<Tuple<CardRarityType, int>, CardLevelUpExcelEntity> RarityLvTable = new Dictionary<Tuple<CardRarityType, int>, CardLevelUpExcelEntity>();
        private Dictionary<CardRarityType, CardLevelUpExcelEntity> RarityMinLvTable = new Dictionary<CardRarityType, CardLevelUpExcelEntity>();

        protected override bool Init(bool forceInit = false)
        {
            bool isInitSucceseed = base.Init(forceInit);
            RarityLvTable.Clear();
            RarityMinLvTable.Clear();

            foreach (var data in m_list)
            {
                var key = new Tuple<CardRarityType, int>(data.rarityType, data.lv);
                RarityLvTable[key] = data;

                // Keeps the smallest-lv row per rarity. For example, rows with lv 3, 1 and 2 leave
                // lv 1. On equal lv, the first row stays.
                if (!RarityMinLvTable.ContainsKey(data.rarityType) || RarityMinLvTable[data.rarityType].lv > data.lv)
                    RarityMinLvTable[data.rarityType] = data;
            }
            return isInitSucceseed;
        }

        public CardLevelUpExcelEntity getDataByRarityLv(CardRarityType rarity, int level)
        {
            var key = new Tuple<CardRarityType, int>(rarity, level);
            if (RarityLvTable.ContainsKey(key))
                return RarityLvTable[key];
            else
                return null;
        }

        public CardLevelUpExcelEntity getMinLvDataByRarity(CardRarityType rarity)
        {
            if (RarityMinLvTable.ContainsKey(rarity))
                return RarityMinLvTable[rarity];
            else
                return null;
        }

        public CardLevelUpExcelEntity GetNextLevelDataByRarityLv(CardRarityType rarity, int level)
        {
            // Level 0 maps to the rarity's lowest row, whatever its lv. Any other level looks up
            // level + 1, so level 2 finds lv 3, and past the top level the result is null.
            if (level == 0)
                return getMinLvDataByRarity(rarity);
            return getDataByRarityLv(rarity, level + 1);
        }
        public int DicNum()
        {
            // Counts distinct rarity and lv pairs, which can be fewer than the rows in m_list when
            // pairs repeat.
            return RarityLvTable.Count;
        }
    }
}
