/*
 * Builds CompleteBattleReplay records from a live BattleController. CreateBattleRecordGroup runs
 * the full chain: a base battle record, player records with end-of-game statistics, card records
 * drawn from each player's deck and owned cards, then the recorded input actions and display
 * actions, each list numbered from zero. CreatePartialBattleRecord stops after the base and player
 * records and zeroes the statistics. Its result therefore has no card or action records, and
 * IsValid reports false for it. The static generator methods each fill part of the group passed to
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Game;
using Dorvimex.Game.Data;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Libraries;
using ProtoBuf;

namespace FenleLin
{
    public class BattleReplayManager
    {
        protected BattleReplayManager()
        {
        }

        public static CompleteBattleReplay CreatePartialBattleRecord(BattleController controller)
        {
            CompleteBattleReplay recordGroup = new CompleteBattleReplay();

            GenerateBattleRecord(ref recordGroup, controller);
            // Passes isEndGame false, so every statistic is zeroed.
            GeneratePlayerInfoRecord(ref recordGroup, controller, false);

            return recordGroup;
        }

        public static CompleteBattleReplay CreateBattleRecordGroup(BattleController controller)
        {
            CompleteBattleReplay recordGroup = new CompleteBattleReplay();

            GenerateBattleRecord(ref recordGroup, controller);
            GeneratePlayerAndDeckRecord(ref recordGroup, controller);
            GeneratePIAList(ref recordGroup, controller);
            GenerateDAList(ref recordGroup, controller);

            return recordGroup;
        }

        /// <summary>
        /// Fills map, arena level, current turn count and finish time from the controller. The game
        /// mode is always Normal, isNormalEnd is always false here, and roomId is not set.
        /// </summary>
        protected static void GenerateBattleRecord(ref CompleteBattleReplay group, BattleController controller)
        {
            BattleRecordDBEntity recordBase = new BattleRecordDBEntity();

            recordBase.version = GameDefinitions.Instance.BATTLE_META_VERSION;
            recordBase.mapName = controller.battleSetting.MapName;
            recordBase.arenaLv = controller.battleSetting.arenaLevel;
            recordBase.finishTime = TimeControl.GetNowTime();
            recordBase.gameMode = EGameMode.Normal;
            recordBase.endGameTurn = controller.dataModel.turnCount;
            recordBase.isNormalEnd = false;

            group.recordBase = recordBase;
        }

        /// <summary>
        /// Players are keyed by their position in playerInfoList, and level is fixed at 1. The
        /// initializer already reads the logger totals and the duration. The end-game branch reads
        /// them again and adds afterELO and highestELO. The partial branch overwrites them with
        /// zeros and leaves both ELO fields unassigned.
        /// </summary>
        protected static void GeneratePlayerInfoRecord(ref CompleteBattleReplay group, BattleController controller, bool isEndGame = true)
        {
            group.players = new SortedDictionary<int, BattleRecordPlayerDBEntity>();

            for (int i = 0; i < controller.battleSetting.playerInfoList.Count; ++i)
            {
                BattlePlayerInfo player = controller.battleSetting.playerInfoList[i];

                BattleRecordPlayerDBEntity playerRecord = new BattleRecordPlayerDBEntity()
                {
                    playerAccountId = player.playerAccountId,
                    playerName = player.playerAccountName,
                    level = 1,
                    index = i,
                    race = player.belongRace,
                    characterCardId = player.playerDeck.CharacterCardId,
                    ELO = player.elo,
                    totalDamageDealed = controller.dataModel.logger.GetIntLog(ELogType.DamageDealt, i),
                    totalDamageTaken = controller.dataModel.logger.GetIntLog(ELogType.DamageTaken, i),
                    totalPointsSpent = controller.dataModel.logger.GetIntLog(ELogType.PointsSpent, i),
                    totalCardsUsed = controller.dataModel.logger.GetIntLog(ELogType.CardsUsed, i),
                    totalUsedSeconds = (int)(controller.finishTime - controller.startTime).TotalSeconds,
                    isWin = controller.dataModel.logger.GetBoolLog(ELogType.GameResult, i),
                };

                if (isEndGame)
                {
                    playerRecord.afterELO = player.afterELO;
                    playerRecord.highestELO = player.highestELO;
                    playerRecord.totalDamageDealed = controller.dataModel.logger.GetIntLog(ELogType.DamageDealt, i);
                    playerRecord.totalDamageTaken = controller.dataModel.logger.GetIntLog(ELogType.DamageTaken, i);
                    playerRecord.totalPointsSpent = controller.dataModel.logger.GetIntLog(ELogType.PointsSpent, i);
                    playerRecord.totalCardsUsed = controller.dataModel.logger.GetIntLog(ELogType.CardsUsed, i);
                    playerRecord.totalUsedSeconds = (int)(controller.finishTime - controller.startTime).TotalSeconds;
                    playerRecord.isWin = controller.dataModel.logger.GetBoolLog(ELogType.GameResult, i);
                }
                else
                {
                    playerRecord.totalDamageDealed = 0;
                    playerRecord.totalDamageTaken = 0;
                    playerRecord.totalPointsSpent = 0;
                    playerRecord.totalCardsUsed = 0;
                    playerRecord.totalUsedSeconds = 0;
                    playerRecord.isWin = false;
                }

                group.players.Add(playerRecord.index, playerRecord);
            }
        }

        /// <summary>
        /// Calls GeneratePlayerInfoRecord with isEndGame true, then adds card records for each
        /// player. Only cards present in playerCardsData produce records, so a deck slot whose card
        /// is absent from that table is not recorded.
        /// </summary>
        protected static void GeneratePlayerAndDeckRecord(ref CompleteBattleReplay group, BattleController controller)
        {
            GeneratePlayerInfoRecord(ref group, controller);

            group.cardDatas = new List<BattleRecordCardDBEntity>();

            for (int i = 0; i < controller.battleSetting.playerInfoList.Count; ++i)
            {
                BattlePlayerInfo player = controller.battleSetting.playerInfoList[i];
                List<BattleRecordCardDBEntity> cards = new List<BattleRecordCardDBEntity>();

                // A card id can fill several deck slots, so each id maps to a list of slot
                // indices.
                Dictionary<int, List<int>> cardIndexInDeck = new Dictionary<int, List<int>>();

                foreach (DeckCardDBEntity card in player.playerDeck.GetCardsList())
                {
                    if (!cardIndexInDeck.ContainsKey(card.CardId))
                    {
                        cardIndexInDeck.Add(card.CardId, new List<int>());
                    }

                    cardIndexInDeck[card.CardId].Add(card.index);
                }

                foreach (KeyValuePair<int, CardDBEntity> kvPair in player.playerCardsData)
                {
                    bool hasAdded = true;

                    CardDBEntity card = kvPair.Value;
                    BattleRecordCardDBEntity cardRecord = GetCardRecord(card);

                    cardRecord.recordPlayerIndex = i;

                    // The character check comes first, so a character card that is also listed in
                    // the deck yields only one Character record, at index 0.
                    if (player.playerDeck.CharacterCardId == card.CardID)
                    {
                        cardRecord.recordType = EBattleRecordCardType.Character;
                        cardRecord.cardIndex = 0;
                    }
                    else if (cardIndexInDeck.ContainsKey(card.CardID))
                    {
                        hasAdded = false;

                        // Adds one Deck record per slot, and the cardRecord built above is
                        // dropped. Example: card 205 in slots 2 and 7 gives records with cardIndex
                        // 2 and 7.
                        foreach (int index in cardIndexInDeck[card.CardID])
                        {
                            BattleRecordCardDBEntity cardRecordInDeck = GetCardRecord(card);

                            cardRecordInDeck.recordPlayerIndex = i;
                            cardRecordInDeck.recordType = EBattleRecordCardType.Deck;
                            cardRecordInDeck.cardIndex = index;

                            group.cardDatas.Add(cardRecordInDeck);
                        }
                    }
                    else if (card.cardExcel.cardType == ECardType.Character)
                    {
                        // Character-type cards other than the deck's own character are not
                        // recorded.
                        hasAdded = false;
                    }
                    else if (card.cardExcel.cardType == ECardType.God)
                    {
                        // God cards outside the deck become Backup records at index 0; when the
                        // replay is reloaded they only add to the level table.
                        cardRecord.recordType = EBattleRecordCardType.Backup;
                        cardRecord.cardIndex = 0;
                    }
                    else
                    {
                        // Every remaining card is left out.
                        hasAdded = false;
                    }

                    if (hasAdded)
                    {
                        group.cardDatas.Add(cardRecord);
                    }
                }
            }
        }

        /// <summary>
        /// Copies only card id and level; callers set the player index, record type and slot.
        /// </summary>
        protected static BattleRecordCardDBEntity GetCardRecord(CardDBEntity cardData)
        {
            BattleRecordCardDBEntity result = new BattleRecordCardDBEntity()
            {
                cardId = cardData.CardID,
                cardLevel = cardData.CardLevel,
            };

            return result;
        }

        /// <summary>
        /// Keeps only actions whose ShouldRecordInReplay is true, numbered without gaps in queue
        /// order. Example: with five past actions where the second is not recorded, the other four
        /// get indices 0 to 3.
        /// </summary>
        protected static void GeneratePIAList(ref CompleteBattleReplay group, BattleController controller)
        {
            group.piaList = new SortedDictionary<int, BattleRecordPIADBEntity>();
            int index = 0;

            foreach (PlayerInputActionBase pia in controller.pastPIAQueue)
            {
                if (pia.ShouldRecordInReplay)
                {
                    // getRecord supplies the record, and its index is overwritten with the running
                    // count.
                    var PIARecord = pia.getRecord();

                    PIARecord.index = index;
                    group.piaList.Add(index, PIARecord);

                    ++index;
                }
            }
        }

        /// <summary>
        /// Records every past display action, numbered from zero in queue order. daList has no
        /// ProtoMember, so these records are not part of the serialized replay.
        /// </summary>
        protected static void GenerateDAList(ref CompleteBattleReplay group, BattleController controller)
        {
            group.daList = new SortedDictionary<int, BattleRecordDaDBEntity>();
            int index = 0;

            foreach (DisplayActionBase da in controller.dataModel.pastDAQueue)
            {
                var daRecord = da.GetRecordForDB();

                daRecord.index = index;
                group.daList.Add(index, daRecord);

                ++index;
            }
        }
    }
}
