/*
 * Maps a character card level to the level of another rarity whose table strength is nearest, so
 * that a character's power can be expressed as a card level of that rarity. init must run before
 * any other call, because it loads the rarity-to-level strength table that every lookup reads.
 * GetResourceLevel checks the target rarity and delegates to TransformLevel, which does a linear
 * nearest-strength search. TestTransformation logs the mapping for every character level.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;

namespace FenleLin
{
    public class CardLevelTransformationManager
    {
        /// <summary>
        /// Outer key is the rarity and inner key is the level; each entry supplies the strength
        /// value that is compared across rarities.
        /// </summary>
        private Dictionary<CardRarityType, Dictionary<int, CardLevelTransExcelEntity>> cardLevelTransTable;
        private int characterLevel;

        public void init(int characterLevel)
        {
            this.characterLevel = characterLevel;
            cardLevelTransTable = CardLevelTransExcelManager.Instance.GetAllDic();
        }

        public int GetResourceLevel(CardRarityType rarity, int level)
        {
            if (!cardLevelTransTable.ContainsKey(rarity))
            {
                DorvimexLogger.LogError("Get resources from map error: card rarity is illegal");
                // An unknown target rarity logs an error and falls back to level 1 instead of
                // throwing.
                return 1;
            }
            return TransformLevel(CardRarityType.character, level, rarity);
        }

        private int TransformLevel(CardRarityType inputRarity, int inputLv, CardRarityType targetRarity)
        {
            // The input level must exist in the input rarity's table, or the dictionary indexer
            // throws KeyNotFoundException.
            float inputStrength = cardLevelTransTable[inputRarity][inputLv].strength;
            Dictionary<int, CardLevelTransExcelEntity> searchedTable = cardLevelTransTable[targetRarity];
            float minDistance = float.MaxValue;
            float thisDistance;
            // Min() throws on an empty target table. Otherwise the search starts from the smallest
            // level, so a level is always returned.
            int minLevel = searchedTable.Keys.Min();
            foreach (int level in searchedTable.Keys)
            {
                thisDistance = Math.Abs(searchedTable[level].strength - inputStrength);
                // Strict less-than keeps the first level met on ties. Example: input strength 50
                // against levels 1:40, 2:55, 3:60 gives distances 10, 5 and 10, so level 2 wins.
                if (thisDistance < minDistance)
                {
                    minDistance = thisDistance;
                    minLevel = level;
                }
            }
            return minLevel;
        }

        public void TestTransformation()
        {
            foreach (int lv in this.cardLevelTransTable[CardRarityType.character].Keys)
            {
                DorvimexLogger.Log(string.Format("Test level transform:[Char lv ={0} => normal lv ={1}, rare lv = {2}, epic lv ={3}, leg lv = {4}]"
                    , lv
                    , TransformLevel(CardRarityType.character, lv, CardRarityType.normal)
                    , TransformLevel(CardRarityType.character, lv, CardRarityType.rare)
                    , TransformLevel(CardRarityType.character, lv, CardRarityType.epic)
                    , TransformLevel(CardRarityType.character, lv, CardRarityType.legendary)));
            }
        }

    }
}
