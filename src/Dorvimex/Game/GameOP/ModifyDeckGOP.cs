/*
 * Validates a whole deck submitted by the player and, if it passes, stores it in playerDeck under
 * the deck's Key. check enforces the deck-count limit, ownership of the character card and of
 * every card, index consistency, and the per-card and per-rarity caps from the rarity table. It
 * returns at the first failure. execute calls check itself and writes only on success.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Core;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Dorvimex.Game.GameOP {
    /// <summary>
    /// 保存卡组
    /// </summary>
    public class ModifyDeckGOP : GameOPBase {

        /// <summary>
        /// This is the deck as submitted. check may replace a null CardsInDeck with an empty
        /// dictionary, so validation mutates this object.
        /// </summary>
        public DeckDBEntity deck;

        public ModifyDeckGOP(DeckDBEntity deck) {
            this.deck = deck;
        }


        public override GameOPResultCode check(PlayerData playerData) {
            // The deck-count limit applies only to a deck whose Key is -1. Any other key skips the
            // limit, and execute then overwrites whatever deck has that key.
            if (deck != null && deck.Key == -1 && playerData.playerDeck.Count >= GameDefinitions.Instance.MAX_DECK) {
                return GameOPResultCode.TooManyDeckError;
            }

            PlayerLevelUpExcelEntity playerLevelExcel = PlayerLevelUpExcelManager.Instance.GetDataByLv(playerData.playerDBEntity.AccountLevel);
            int _Min_Deck_Card_Count = playerLevelExcel.minNumberOfDeck;
            int _Max_Deck_Card_Count = playerLevelExcel.maxNumberOfDeck;

            if (deck== null) {
                return GameOPResultCode.EmptyDeckError;
            }

            // With an empty card map the loop never runs, so a deck holding only an owned
            // character card returns Success.
            if (deck.CardsInDeck== null) {
                deck.CardsInDeck = new Dictionary<int, DeckCardDBEntity>();
            }

            if (!playerData.playerCard.ContainsKey(deck.CharacterCardId)) {
                return GameOPResultCode.IDontHaveThatCardError;
            }

            if (BaseCardExcelManager.Instance.GetDataByID(deck.CharacterCardId).cardType != FenleLin.ECardType.Character) {
                return GameOPResultCode.CharacterCardNotRightError;
            }

            HashSet<int> indexCheck = new HashSet<int>();
            Dictionary<int, int> singleCardInDeckCount = new Dictionary<int, int>();
            Dictionary<CardRarityType, int> rarityCardInDeckCount = new Dictionary<CardRarityType, int>();
            Dictionary<CardRarityType, CardRarityExcelEntity> rarityData = CardRarityExcelManager.Instance.GetAllDic();

            // The counters persist across the loop, so the limits are cumulative over the whole
            // deck; the first violation returns immediately.
            foreach (KeyValuePair<int, DeckCardDBEntity> pair in deck.CardsInDeck) {
                /////////////////
                //不合法Count输入
                /////////////////
                if (pair.Value == null) {
                    return GameOPResultCode.DeckCardNoData;
                }
                CardRarityType type = pair.Value.excelData.rarityType;

                // Each entry's dictionary key must equal the index stored in the card itself.
                if (pair.Key != pair.Value.index) {
                    return GameOPResultCode.DeckCardIndexError;
                }

                if (indexCheck.Contains(pair.Key)) {
                    return GameOPResultCode.DeckCardIndexError;
                }
                indexCheck.Add(pair.Key);
                /////////////////
                //不合法卡牌输入
                /////////////////
                if (!playerData.playerCard.ContainsKey(pair.Value.CardId)) {
                    return GameOPResultCode.IDontHaveThatCardError;
                }

                /////////////////////
                //不合法卡牌数量输入
                /////////////////////
                if (!singleCardInDeckCount.ContainsKey(pair.Value.CardId)) {
                    singleCardInDeckCount[pair.Value.CardId] = 0;
                }
                singleCardInDeckCount[pair.Value.CardId] += 1;

                // Example: with singleCardAllowInDeck 2 for this rarity, the third copy of the
                // same CardId raises the count to 3 and fails. If the rarity has no row in
                // rarityData, the indexer throws.
                if (singleCardInDeckCount[pair.Value.CardId] > rarityData[type].singleCardAllowInDeck) {
                    return GameOPResultCode.ExceedSingleCardInDeckError;
                }

                /////////////////////
                //不合法品质数量输入
                /////////////////////
                if (!rarityCardInDeckCount.ContainsKey(type)) {
                    rarityCardInDeckCount[type] = 0;
                }
                rarityCardInDeckCount[type] += 1;
 
                // Every card of one rarity, across different ids, counts against that rarity's
                // allCardAllowInDeck.
                if (rarityCardInDeckCount[type] > rarityData[type].allCardAllowInDeck) {
                    return GameOPResultCode.ExceedRarityCardInDeckError;
                }
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(Data.PlayerData playerData) {
            result = check(playerData);
            if (result.IsGeneralSuccsess()) {
                // Adds or replaces the entry under deck.Key with the validated object itself.
                playerData.playerDeck[deck.Key] = deck;
            }

            return result;
        }
    }
}
