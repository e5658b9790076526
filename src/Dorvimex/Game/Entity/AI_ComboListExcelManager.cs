/*
 * Indexes the play-order rows held by the base manager by DeckID, so all rows of one deck come
 * back as one list. Init fills DeckIdDictionary from m_list right after base.Init runs.
 * GetCombokData reads only that dictionary, so it returns null until Init has run.
 */
namespace Dorvimex.Game.Entity
{
    using System.Collections.Generic;
    using Dorvimex.Core.Data;

    /// <summary>
    /// AI出牌順序表
    /// </summary>
    public class AI_ComboListExcelManager : DataWithIDManager<AI_ComboListExcelEntity, string>
    {
        /// <summary>
        /// Holds the rows for each DeckID in m_list order. It is cleared and rebuilt on each Init
        /// that passes the guard.
        /// </summary>
        private Dictionary<string, List<AI_ComboListExcelEntity>> DeckIdDictionary = new Dictionary<string, List<AI_ComboListExcelEntity>>();
        public static AI_ComboListExcelManager Instance = new AI_ComboListExcelManager();

        protected override bool Init(bool forceInit = false)
        {
            // Once m_inited is set, a call without forceInit skips the rebuild and just returns
            // m_inited.
            if (!m_inited || forceInit)
            {
                bool isInitSucceseed = base.Init(forceInit);
                DeckIdDictionary.Clear();

                foreach(var item in m_list)
                {
                    if (!DeckIdDictionary.ContainsKey(item.DeckID))
                    {
                        DeckIdDictionary.Add(item.DeckID, new List<AI_ComboListExcelEntity>());
                    }

                    DeckIdDictionary[item.DeckID].Add(item);
                }
                return isInitSucceseed;
            }
            return m_inited;
        }

        /// <summary>
        /// 取得該牌組的出牌順序資料
        /// </summary>
        public List<AI_ComboListExcelEntity> GetCombokData(string deckID)
        {
            // An unknown deckID gives null rather than an empty list, so callers must check for
            // null.
            if (DeckIdDictionary.ContainsKey(deckID))
            {
                return DeckIdDictionary[deckID];
            }
            return null;
        }
        public int DicNum()
        {
            return m_list.Count;
        }
    }
}
