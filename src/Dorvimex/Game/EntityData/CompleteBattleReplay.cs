/*
 * Holds a stored battle replay: a base record, per-player records, card records and player input
 * action records. Display action records are kept only in memory, since daList has no ProtoMember.
 * getFullBattleSetting turns the card and player records back into a BattleSetting with decks and
 * card level tables, and GetPIAList rebuilds the input actions in index order. IsValid checks the
 * parts both methods read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using FenleLin;

namespace Dorvimex.Game.EntityData
{
    [ProtoContract]
    public class CompleteBattleReplay
    {
        [ProtoMember(10)]
        public BattleRecordDBEntity recordBase;

        [ProtoMember(20)]
        public SortedDictionary<int, BattleRecordPlayerDBEntity> players;

        [ProtoMember(30)]
        public List<BattleRecordCardDBEntity> cardDatas;

        [ProtoMember(40)]
        public SortedDictionary<int, BattleRecordPIADBEntity> piaList;

        public SortedDictionary<int, BattleRecordDaDBEntity> daList;

        public CompleteBattleReplay()
        {
        }

        /// <summary>
        /// Requires recordBase, cardDatas and players to be non-null. Card records are grouped by
        /// recordPlayerIndex. Character records set the deck's character card and Deck records fill
        /// the slot given by cardIndex. Every record of any type sets the level for its card id,
        /// and a later record wins if a card appears twice.
        /// </summary>
        public BattleSetting getFullBattleSetting()
        {
            BattleSetting result = new BattleSetting()
            {
                MapName = recordBase.mapName,
                roomId = recordBase.roomId,
                arenaLevel = recordBase.arenaLv
            };

            Dictionary<int, DeckDBEntity> decks = new Dictionary<int, DeckDBEntity>();
            Dictionary<int, Dictionary<int, int>> cardLevel = new Dictionary<int, Dictionary<int, int>>();

            foreach (var card in cardDatas)
            {
                int playerIndex = card.recordPlayerIndex;

                if (!decks.ContainsKey(playerIndex))
                {
                    DeckDBEntity deck = new DeckDBEntity()
                    {
                        CardsInDeck = new Dictionary<int, DeckCardDBEntity>()
                    };

                    decks.Add(playerIndex, deck);
                }

                if (!cardLevel.ContainsKey(playerIndex))
                {
                    cardLevel.Add(playerIndex, new Dictionary<int, int>());
                }

                DorvimexLogger.Log(
                    card.cardId + " >>>> " +
                    "card.recordType => " + card.recordType);

                if (card.recordType == EBattleRecordCardType.Character)
                {
                    decks[playerIndex].CharacterCardId = card.cardId;
                }
                else if (card.recordType == EBattleRecordCardType.Deck)
                {
                    // Example: a record for player 1 with card 205 and cardIndex 3 becomes
                    // decks[1].CardsInDeck[3].
                    decks[playerIndex].CardsInDeck[card.cardIndex] = new DeckCardDBEntity()
                    {
                        index = card.cardIndex,
                        CardId = card.cardId
                    };
                }

                cardLevel[playerIndex][card.cardId] = card.cardLevel;
            }

            result.playerInfoList = new List<BattlePlayerInfo>();

            // Players are visited in ascending index order. A player with no card records is
            // skipped, so playerInfoList can be shorter than players.
            foreach (var kvPair in players)
            {
                if (decks.ContainsKey(kvPair.Key) &&
                    cardLevel.ContainsKey(kvPair.Key))
                {
                    var deck = decks[kvPair.Key];

                    var playerInfo = BattlePlayerInfo.GetFakeData(deck.CharacterCardId);

                    playerInfo.belongRace = kvPair.Value.race;
                    playerInfo.playerDeck = deck;
                    playerInfo.playerCardsLevelTable = cardLevel[kvPair.Key];

                    result.playerInfoList.Add(playerInfo);
                }
            }

            return result;
        }

        /// <summary>
        /// Each record's className picks the action type to instantiate, and AbsorbRecord restores
        /// its state. The sorted keys give back the order in which the actions were numbered when
        /// recorded.
        /// </summary>
        public List<PlayerInputActionBase> GetPIAList()
        {
            List<PlayerInputActionBase> result = new List<PlayerInputActionBase>();

            foreach (var piaRecord in piaList.Values)
            {
                var pia = PIAObjectCreator.getObjectInstance(piaRecord.className);

                pia.AbsorbRecord(piaRecord);

                result.Add(pia);
            }

            return result.ToList<PlayerInputActionBase>();
        }

        /// <summary>
        /// True only when recordBase is set and players, cardDatas and piaList are all non-null and
        /// non-empty; daList is not checked.
        /// </summary>
        public bool IsValid()
        {
            bool result = true;

            result &= (recordBase != null);
            result &= (players != null) && (players.Count > 0);
            result &= (cardDatas != null) && (cardDatas.Count > 0);
            result &= (piaList != null) && (piaList.Count > 0);

            return result;
        }
    }
}
