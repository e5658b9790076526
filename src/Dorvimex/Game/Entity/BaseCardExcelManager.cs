/*
 * Holds the card rows behind a shared Instance, drops rows whose functionalType is Dueling on
 * load, and answers filter and count queries over the rest by arena level, rarity and type. The
 * list and count queries read m_tbl and accept only cards whose functionalType is in
 * allowDisplayCardType.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
using Dorvimex.Core.Libraries;
using System;

namespace Dorvimex.Game.Entity
{
    public class BaseCardExcelManager : DataWithIDManager<BaseCardExcelEntity, Int32>
    {
        #region 构造器
        public BaseCardExcelManager()
        {

        }
        #endregion

        /// <summary>
        /// Lists the functional types that the list and count queries accept. It is public and
        /// mutable, so adding a type widens every such query at once. GetHighestRequireArenaLevel
        /// and GetTotalNormalCard do not consult it.
        /// </summary>
        public static HashSet<ECardFunctionalType> allowDisplayCardType = new HashSet<ECardFunctionalType> { ECardFunctionalType.Normal };

        public static BaseCardExcelManager Instance = new BaseCardExcelManager();

        #region 函数方法
        /// <summary>
        /// Does its work only on the first call or when forced; otherwise it returns m_inited
        /// without reloading.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            if (!m_inited || forceInit)
            {
                var ret = base.Init(forceInit);
                // IDs are gathered first and deleted after the loop, because removing rows while
                // the foreach enumerates m_list would invalidate that enumeration.
                List<int> idDeleteList = new List<int>();
                foreach (var data in m_list)
                {
                    if (data.functionalType == ECardFunctionalType.Dueling)
                    {
                        idDeleteList.Add(data.id);
                    }
                }
                foreach (var id in idDeleteList)
                {
                    this.DelDataByID(id);
                }
                return ret;
            }
            return m_inited;
        }

        /// <summary>
        /// Returns the cards of exactly the given rarity that unlock at or below arenaLv, in m_tbl
        /// order. getDataCountLvRarity applies the same test and returns only the count.
        /// </summary>
        public List<BaseCardExcelEntity> getDataListLvRarity(int arenaLv ,CardRarityType rarity)
        {
            List<BaseCardExcelEntity> ret = new List<BaseCardExcelEntity>();

            foreach(var pair in m_tbl)
            { 
                if(allowDisplayCardType.Contains(pair.Value.functionalType) && pair.Value.requiredArenaLevel <= arenaLv && pair.Value.rarityType == rarity)
                {
                    ret.Add(pair.Value);
                }
            }
            return ret;
        }

        public List<BaseCardExcelEntity> getDataListArena(int arenaLv)
        {
            List<BaseCardExcelEntity> ret = new List<BaseCardExcelEntity>();

            // Rarity values 1 to 5 are visited in turn, so the result is grouped by rarity in that
            // order. A card must require exactly arenaLv here, unlike the at-or-below test in
            // getDataListLvRarity. Rarities outside 1..5 never appear.
            for (int i = 1;i<=5;i++)
            {
                CardRarityType rarity = (CardRarityType)i;
                foreach (var pair in m_tbl)
                {
                    if (allowDisplayCardType.Contains(pair.Value.functionalType) && pair.Value.requiredArenaLevel == arenaLv && pair.Value.rarityType == rarity)
                    {
                        ret.Add(pair.Value);
                    }
                }
            }
            return ret;
        }

        public Int32 getDataCountLvRarity(int arenaLv, CardRarityType rarity)
        {
            int ret = 0;

            foreach (var pair in m_tbl)
            {
                if (allowDisplayCardType.Contains(pair.Value.functionalType) && pair.Value.requiredArenaLevel <= arenaLv && pair.Value.rarityType == rarity)
                {
                    ret += 1;
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes the maximum over every row regardless of type. Starting at 0 makes an empty table,
        /// or one with only negative levels, return 0.
        /// </summary>
        public Int32 GetHighestRequireArenaLevel()
        {
            Int32 arenaLevelMax = 0;
            
            foreach (var pair in m_tbl)
            {
                arenaLevelMax =System.Math.Max(arenaLevelMax, pair.Value.requiredArenaLevel);
            }
            return arenaLevelMax;
        }

        /// <summary>
        /// Counts the rows whose cardType and functionalType are both Normal.
        /// </summary>
        public Int32 GetTotalNormalCard()
        {
            int retValue = 0;
            foreach (var pair in m_tbl)
            {
                if (pair.Value.cardType == ECardType.Normal && pair.Value.functionalType == ECardFunctionalType.Normal)
                {
                    retValue += 1;
                }
            }
            return retValue;
        }

        public int DicNum()
        {
            return m_list.Count;
        }

        /// <summary>
        /// An unknown ID is logged and answered with CardRarityType.None rather than an exception.
        /// </summary>
        public CardRarityType GetRarityById(int id)
        {
            if (m_tbl.ContainsKey(id))
            {
                return m_tbl[id].rarityType;
            }
            else
            {
                DorvimexLogger.LogError(String.Format("BaseCardLevelManager does not contains this ID:{0}", id));
                return CardRarityType.None;
            }
        }
        #endregion
    }


}
