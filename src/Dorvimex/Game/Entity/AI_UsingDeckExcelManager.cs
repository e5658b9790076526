/*
 * Groups the deck rows loaded by the base manager by DeckID, so GetDeckData can return a whole
 * deck in one lookup. Init builds DeckIdDictionary from m_list right after base.Init. An unknown
 * deckID yields null.
 */
namespace Dorvimex.Game.Entity
{
    using System.Collections.Generic;
    using Dorvimex.Core.Data;

    /// <summary>
    /// AI牌組管理
    /// </summary>
    public class AI_UsingDeckExcelManager : DataWithIDManager<AI_UsingDeckExcelEntity, string>
    {
        /// <summary>
        /// Each list keeps m_list order, so a deck's rows appear in load order, not sorted by
        /// CardOrder.
        /// </summary>
        private Dictionary<string, List<AI_UsingDeckExcelEntity>> DeckIdDictionary = new Dictionary<string, List<AI_UsingDeckExcelEntity>>();

        public static AI_UsingDeckExcelManager Instance = new AI_UsingDeckExcelManager();

        protected override bool Init(bool forceInit = false)
        {
            // A repeat call without forceInit leaves the index untouched and just reports
            // m_inited.
            if (!m_inited || forceInit)
            {
                bool isInitSucceseed = base.Init(forceInit);
                DeckIdDictionary.Clear();

                foreach (var item in m_list)
                {
                    if (!DeckIdDictionary.ContainsKey(item.DeckID))
                    {
                        DeckIdDictionary.Add(item.DeckID, new List<AI_UsingDeckExcelEntity>());
                    }

                    DeckIdDictionary[item.DeckID].Add(item);
                }
                return isInitSucceseed;
            }
            return m_inited;
        }
        /// <summary>
        /// 取得該牌組的牌面資料
        /// </summary>
        public List<AI_UsingDeckExcelEntity> GetDeckData(string deckID)
        {
            if (DeckIdDictionary.ContainsKey(deckID))
            {
                return DeckIdDictionary[deckID];
            }
            return null;
        }
        /// <summary>
        /// Counts all loaded rows across every deck, not the number of DeckID groups in
        /// DeckIdDictionary.
        /// </summary>
        public int DicNum()
        {
            return m_list.Count;
        }
    }
}
