// Stands in for the game's Photon server: matchmaking (after a wait the player meets the AI, which the client plays:
// ConnectAIType.PretentPvAI), the battle's inputs, its end with the project's chest and the arena table's ELO and
// gold, emoji and resuming, and the replays of the battles it played.
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using FenleLin;

namespace Dorvimex.GameServer
{
    public partial class StandInGameServer
    {
        readonly Dictionary<int, StandInBattle> m_battles = new Dictionary<int, StandInBattle>();

        void RegisterBattleHandlers()
        {
            On<StartMatchmakingRequest>(StartMatchmaking);
            On<CancelMatchmakingRequest>(CancelMatchmaking);
            On<SCAckRequest>(SCAck);
            On<BattlePlayerInputRequest>(BattlePlayerInput);
            On<PlayerPassEmojiRequest>(PlayerPassEmoji);
            On<ResumeGameRequest>(ResumeGame);
            On<GetListReplayRequest>(GetListReplay);
            On<GetReplayDetailRequest>(GetReplayDetail);
        }

        // How long the server looks for another player before it pairs the player with the AI (seconds of the
        // game's clock, TimeControl). No other player is ever paired: the player always meets the AI.
        const double MATCHMAKING_SECONDS = 3;

        // A player looking for an opponent.
        class WaitingPlayer
        {
            public Account account;
            public int deckKey;
            public AI_PersonalityExcelEntity personality;
            public DateTime due;
        }

        readonly List<WaitingPlayer> m_waiting = new List<WaitingPlayer>();
        // Ticks while players wait for an opponent or a turn's time runs (on the game's clock).
        System.Threading.Timer m_clock;

        // The player waits for an opponent: the AI of the first personality met at the player's ELO, paired when the
        // wait is over (a cancel before then takes the player off).
        ResponseBase StartMatchmaking(Account account, StartMatchmakingRequest request)
        {
            PlayerData document = account.document;
            GameOPResultCode result = document.CheckDeckIsViable(request.usingDeckKey);
            if (!result.IsGeneralSuccsess())
            {
                return new StartMatchmakingResponse(result);
            }
            int elo = document.playerDBEntity.ELO;
            AI_PersonalityExcelEntity personality = AI_PersonalityExcelManager.Instance.GetList.Find(x => x.MinMeetELO <= elo && elo <= x.MaxMeetELO);
            if (personality == null)
            {
                DorvimexLogger.LogError("GameServer: no AI personality meets ELO " + elo);
                return new StartMatchmakingResponse(GameOPResultCode.NotExcute);
            }

            m_waiting.RemoveAll(x => x.account == account);
            m_waiting.Add(new WaitingPlayer()
            {
                account = account,
                deckKey = request.usingDeckKey,
                personality = personality,
                due = TimeControl.GetNowTime().AddSeconds(MATCHMAKING_SECONDS)
            });
            StartClock();
            return new StartMatchmakingResponse(GameOPResultCode.Success);
        }

        ResponseBase CancelMatchmaking(Account account, CancelMatchmakingRequest request)
        {
            if (m_waiting.RemoveAll(x => x.account == account) == 0)
            {
                return new CancelMatchmakingResponse(GameOPResultCode.NotExcute);
            }
            return new CancelMatchmakingResponse(GameOPResultCode.Success);
        }

        void StartClock()
        {
            if (m_clock == null)
            {
                m_clock = new System.Threading.Timer(state => Tick(), null, 10, 10);
            }
        }

        // The clock's tick: the players whose wait is over meet the AI, the turns whose time is over end.
        void Tick()
        {
            lock (m_lock)
            {
                DateTime now = TimeControl.GetNowTime();
                m_outbox.Clear();
                PairWaitingPlayers(now);
                EndTimedOutTurns(now);
                SendEvents();
                if (m_waiting.Count == 0 && !m_battles.Values.Any(x => x.clockStart != null))
                {
                    StopClock();
                }
            }
        }

        // The players whose wait is over meet the AI (those logged out meanwhile are dropped).
        void PairWaitingPlayers(DateTime now)
        {
            foreach (WaitingPlayer player in m_waiting.FindAll(x => x.due <= now || x.account.session == null))
            {
                m_waiting.Remove(player);
                if (player.account.session != null)
                {
                    try
                    {
                        StartBattle(player.account, player.deckKey, player.personality);
                    }
                    catch (Exception e)
                    {
                        DorvimexLogger.LogError("GameServer: no battle for " + player.account.key + ": " + e);
                        m_outbox.Clear();
                    }
                }
            }
        }

        void StopClock()
        {
            lock (m_lock)
            {
                if (m_clock != null)
                {
                    m_clock.Dispose();
                    m_clock = null;
                }
            }
        }

        // The battle of the player with the chosen deck against the AI starts: the players hear of the match and get
        // its first inputs.
        void StartBattle(Account account, int deckKey, AI_PersonalityExcelEntity personality)
        {
            PlayerData document = account.document;
            BattleSetting setting = MakeBattleSetting(account, deckKey, personality);
            setting.roomId = NextKey();
            StandInBattle battle = new StandInBattle(setting.roomId, setting);
            battle.deckKeys[account.key] = deckKey;
            // The battle logic counts the players' mission progress into their documents (absorbed at its end).
            battle.Start((key, rule, amount, param) => { Account player = FindAccount(key); if (player != null) player.document.missionController.AddMissionProgress(rule, amount, param); });
            m_battles[battle.roomId] = battle;
            account.battle = battle;

            // As the client's StartMatchmakingEvent handler changes its copy.
            document.playerDBEntity.RoomID = battle.roomId;
            document.playerLastBattleDeck = new LastBattleDeckDBEntity(battle.setting.playerInfoList[0].playerDeck);

            SendEvent(account, new StartMatchmakingEvent(GameOPResultCode.Success, battle.setting));
            SendBattleInputs(battle);
        }

        // The player (index 0) with the chosen deck against the AI, as BattleSetting.GetFakeAIData pairs them.
        static BattleSetting MakeBattleSetting(Account account, int deckKey, AI_PersonalityExcelEntity personality)
        {
            PlayerDBEntity player = account.document.playerDBEntity;
            BattleSetting setting = new BattleSetting();
            setting.arenaLevel = player.ArenaLV;
            ArenaSettingExcelEntity arenaSetting = ArenaSettingExcelManager.Instance.GetMapFileNameByArenaLv(setting.arenaLevel, EBattleConnectionType.Online);
            if (arenaSetting != null)
            {
                setting.MapName = arenaSetting.mapFileName;
            }
            setting.playerInfoList = new List<BattlePlayerInfo>();

            BattlePlayerInfo self = new BattlePlayerInfo()
            {
                playerAccountId = account.key,
                playerAccountName = player.AccountName,
                startingMana = GameDefinitions.Instance.BATTLE_STARTING_MANA,
                gainingManaPerTurn = GameDefinitions.Instance.BATTLE_GAIN_MANA_AT_TURN_START,
                playerDeck = new DeckDBEntity(account.document.playerDeck[deckKey]),
                elo = player.ELO,
                highestELO = player.HighestELO,
                playerAccountLevel = player.AccountLevel,
                belongRace = (int)EGodType.Clan_BEAST,
            };
            foreach (CardDBEntity card in account.document.playerCard.Values)
            {
                self.playerCardsLevelTable[card.CardID] = card.CardLevel;
            }
            setting.playerInfoList.Add(self);

            BattlePlayerInfo ai = BattlePlayerInfo.GetAIPlayerInfo(personality.personalityID).battlePlayerInfo;
            ai.playerAccountName = personality.personalityName;
            ai.elo = personality.AI_ELO;
            ai.highestELO = personality.AI_ELO;
            ai.belongRace = (int)EGodType.Clan_UNDEAD;
            ai.isAI = true;
            ai.connectAIType = ConnectAIType.PretentPvAI;
            ai.AIBehaviorID = personality.personalityID;
            setting.playerInfoList.Add(ai);
            return setting;
        }

        // The account's battle with this room id.
        StandInBattle BattleOf(Account account, int roomId)
        {
            StandInBattle battle;
            if (m_battles.TryGetValue(roomId, out battle) && battle.deckKeys.ContainsKey(account.key))
            {
                return battle;
            }
            return null;
        }

        // The players show the start of the battle and acknowledge it; then the battle logic starts the turns
        // (what BattleController.Async_StartGame does at once where nobody waits). Later acknowledgements need nothing.
        ResponseBase SCAck(Account account, SCAckRequest request)
        {
            StandInBattle battle = BattleOf(account, request.roomId);
            if (battle != null)
            {
                Acknowledge(battle, account);
            }
            return new SCAckResponse(GameOPResultCode.Success);
        }

        void Acknowledge(StandInBattle battle, Account account)
        {
            if (battle.isOver)
            {
                return;
            }
            if (battle.turnsStarted)
            {
                // The player shows the start of a turn (or of a wonder's choice) and starts its clock: so does the server.
                battle.clockStart = TimeControl.GetNowTime();
                StartClock();
                return;
            }
            battle.acked.Add(account.key);
            if (battle.acked.Count == battle.deckKeys.Count)
            {
                battle.turnsStarted = true;
                Play(battle, new StartTurnPIAction());
            }
        }

        // A player's input (the AI's too: the client plays it) goes to the battle logic, checked by it first as the
        // client checks it before sending (BattleController.CheckForcePIAction: an input out of turn is refused with
        // its code); what it executes goes to the players.
        ResponseBase BattlePlayerInput(Account account, BattlePlayerInputRequest request)
        {
            StandInBattle battle = BattleOf(account, request.roomId);
            if (battle == null || battle.isOver || request.action == null)
            {
                return new BattlePlayerInputResponse(GameOPResultCode.Battle_PlayerNotExist);
            }
            if (request.action.IsServerSendOnly)
            {
                return new BattlePlayerInputResponse(GameOPResultCode.Battle_InputHasNotHandler);
            }
            GameOPResultCode result = battle.controller.CheckForcePIAction(request.action);
            if (!result.IsGeneralSuccsess())
            {
                return new BattlePlayerInputResponse(result);
            }
            Play(battle, request.action);
            return new BattlePlayerInputResponse(GameOPResultCode.Success);
        }

        void Play(StandInBattle battle, PlayerInputActionBase input)
        {
            battle.clockStart = null;
            try
            {
                battle.controller.EnqueuePlayerInputAction(input);
            }
            catch (Exception e)
            {
                DorvimexLogger.LogError("GameServer: battle " + battle.roomId + " failed on " + input + ": " + e);
            }
            SendBattleInputs(battle);
        }

        // A player who lets the time of the turn run out while it waits for the player's action loses the turn (the
        // client blocks its input then): the server changes the turn (SyncChangeTurnPIAction, the input only the
        // server sends for it).
        void EndTimedOutTurns(DateTime now)
        {
            foreach (StandInBattle battle in m_battles.Values.Where(x => x.clockStart != null && !x.isOver).ToList())
            {
                if (now >= battle.clockStart.Value.AddSeconds(battle.setting.turnTime)
                    && battle.controller.dataModel.modelState == EBattleModelState.AcceptInputAction)
                {
                    Play(battle, new SyncChangeTurnPIAction());
                }
            }
        }

        // Every input the battle logic executed goes to the battle's players as BattlePlayerInputEvent; at its end,
        // the FinishBattleEvent follows.
        void SendBattleInputs(StandInBattle battle)
        {
            foreach (PlayerInputActionBase input in battle.TakeNewInputs())
            {
                foreach (string key in battle.deckKeys.Keys)
                {
                    SendEvent(FindAccount(key), new BattlePlayerInputEvent(input));
                }
            }
            if (battle.isOver && !battle.rewarded)
            {
                FinishBattle(battle);
            }
        }

        // Each player's ELO changes by the arena table (EloAfterBattle). The winner gets the chest of the chest cycle
        // (ChestRewardFunction) when there is room for it, and money between its arena's minGold and maxGold as the
        // final reward.
        void FinishBattle(StandInBattle battle)
        {
            battle.rewarded = true;
            battle.replay = RecordReplay(battle);
            int winnerRace = battle.controller.winnerRace;
            Dictionary<string, PlayerELOChange> eloTable = new Dictionary<string, PlayerELOChange>();
            foreach (BattlePlayerInfo info in battle.setting.playerInfoList)
            {
                EBattleResult result = winnerRace == -1 ? EBattleResult.Draw : (info.belongRace == winnerRace ? EBattleResult.Win : EBattleResult.Lose);
                int afterElo = EloAfterBattle(info.elo, result);
                eloTable[info.playerAccountId] = new PlayerELOChange()
                {
                    playerId = info.playerAccountId,
                    originElo = info.elo,
                    afterElo = afterElo,
                    eloChange = afterElo - info.elo,
                    battleResult = result
                };
            }

            foreach (KeyValuePair<string, int> player in battle.deckKeys)
            {
                Account account = FindAccount(player.Key);
                if (account == null)
                {
                    continue;
                }
                PlayerData document = account.document;
                document.missionController.AbsorbAllMissionProgress();
                PlayerELOChange change = eloTable[account.key];
                EAfterBattleChestStatus chestStatus = EAfterBattleChestStatus.None;
                ChestDBEntity chest = null;
                FinalRewardData finalReward = null;
                if (document.playerDeck.ContainsKey(player.Value))
                {
                    if (change.battleResult == EBattleResult.Win)
                    {
                        chestStatus = GiveWinnerChest(account, out chest);
                        ArenaExcelEntity arena = ArenaExcelManager.Instance.GetDataByELO(change.originElo);
                        finalReward = new FinalRewardData();
                        finalReward.rewards.Add(new SingleFinalRewardData() { rewardType = FinalRewardType.Money, quantity = RandomGenerator.nextInt(arena.minGold, arena.maxGold + 1) });
                        new ApplyFinalRewardGOP(finalReward).execute(document);
                    }
                    RecordBattle(document, player.Value, change);
                }
                SendEvent(account, new FinishBattleEvent(GameOPResultCode.Success, eloTable, chestStatus, player.Value, finalReward, chest));
            }
        }

        // The ELO after a battle, by the arena of the ELO before it: a win adds its winPlusRatio, a loss takes its
        // loseMinusRatio (not below 0, where the arena table starts), a draw leaves it.
        static int EloAfterBattle(int elo, EBattleResult result)
        {
            ArenaExcelEntity arena = ArenaExcelManager.Instance.GetDataByELO(elo);
            if (result == EBattleResult.Win)
            {
                return elo + (int)arena.winPlusRatio;
            }
            if (result == EBattleResult.Lose)
            {
                return Math.Max(0, elo - (int)arena.loseMinusRatio);
            }
            return elo;
        }

        // The chest of the chest cycle, when there is room for it.
        EAfterBattleChestStatus GiveWinnerChest(Account account, out ChestDBEntity chest)
        {
            chest = null;
            if (!ChestRewardFunction.CanGetNewChest_FromCycle(account.document))
            {
                return EAfterBattleChestStatus.WinnerChest_Full;
            }
            try
            {
                chest = AddChest(account, ChestRewardFunction.CreateNewChest_FromCycle(account.document, true));
                return EAfterBattleChestStatus.WinnerChest_Normal;
            }
            catch (Exception e)
            {
                DorvimexLogger.LogError("GameServer: no chest from the chest cycle: " + e);
                return EAfterBattleChestStatus.None;
            }
        }

        // As the client's FinishBattleEvent handler changes its copy.
        static void RecordBattle(PlayerData document, int deckKey, PlayerELOChange change)
        {
            PlayerDBEntity player = document.playerDBEntity;
            player.TotalPlayCount++;
            if (change.battleResult == EBattleResult.Win)
            {
                player.WinCount++;
            }
            if (player.TotalPlayCount > GameDefinitions.Instance.RECENT_USE_CARD_COUNT_TIME)
            {
                foreach (CardDBEntity card in document.playerCard.Values)
                {
                    if (card.RecentUseTimes > 0)
                    {
                        card.RecentUseTimes--;
                    }
                }
            }
            foreach (DeckCardDBEntity deckCard in document.playerDeck[deckKey].CardsInDeck.Values)
            {
                CardDBEntity card;
                if (deckCard != null && document.playerCard.TryGetValue(deckCard.CardId, out card))
                {
                    card.RecentUseTimes++;
                }
            }
            player.ELO = change.afterElo;
            if (player.ELO > player.HighestELO)
            {
                player.HighestELO = player.ELO;
            }
            player.LastUsedDeckID = deckKey;
        }

        // The emoji goes to the battle's players (the sender's shows from it too).
        ResponseBase PlayerPassEmoji(Account account, PlayerPassEmojiRequest request)
        {
            StandInBattle battle = account.battle;
            if (battle != null && !battle.isOver)
            {
                int index = battle.setting.playerInfoList.FindIndex(info => info.playerAccountId == account.key);
                foreach (string key in battle.deckKeys.Keys)
                {
                    SendEvent(FindAccount(key), new PlayerPassEmojiEvent(GameOPResultCode.Success, index.ToString(), request.emoji_index));
                }
            }
            return new PlayerPassEmojiResponse(GameOPResultCode.Success, request.emoji_index);
        }

        // The battle's setting and every input executed so far.
        ResponseBase ResumeGame(Account account, ResumeGameRequest request)
        {
            StandInBattle battle = BattleOf(account, request.RoomID);
            if (battle == null)
            {
                return Refuse(CodeOf<ResumeGameRequest>(), GameOPResultCode.NotExcute);
            }
            // What is left of the turn's time: the whole of it when its clock does not run (the resumed client counts
            // from now, and sends no ack).
            float remaining = battle.setting.turnTime;
            if (battle.clockStart != null)
            {
                remaining = Math.Max(0f, remaining - (float)(TimeControl.GetNowTime() - battle.clockStart.Value).TotalSeconds);
            }
            ResumeGameResponse response = new ResumeGameResponse(GameOPResultCode.Success, battle.setting, battle.controller.pastPIAQueue, remaining);
            // A player resuming before acknowledging the start shows the battle now.
            if (!battle.turnsStarted)
            {
                Acknowledge(battle, account);
            }
            else if (battle.clockStart == null && !battle.isOver)
            {
                battle.clockStart = TimeControl.GetNowTime();
                StartClock();
            }
            return response;
        }

        // The battle's replay as the server keeps it at the battle's end (BattleReplayManager, the game's record classes):
        // its record is keyed by the battle's room id.
        static CompleteBattleReplay RecordReplay(StandInBattle battle)
        {
            CompleteBattleReplay replay = BattleReplayManager.CreateBattleRecordGroup(battle.controller);
            replay.recordBase.key = battle.roomId;
            replay.recordBase.roomId = battle.roomId;
            replay.recordBase.startTime = battle.controller.startTime;
            return replay;
        }

        // The summaries of the recorded battles, newest first: the account's own (selfReplay) or those of the arena
        // asked for, of the game mode asked for, at most limit of them (0: all).
        ResponseBase GetListReplay(Account account, GetListReplayRequest request)
        {
            GetListReplaySetting setting = request.setting;
            List<SimpleBattleReplay> replays = new List<SimpleBattleReplay>();
            foreach (StandInBattle battle in m_battles.Values.OrderByDescending(b => b.roomId))
            {
                CompleteBattleReplay replay = battle.replay;
                if (replay == null || replay.recordBase.gameMode != setting.gameMode
                    || (setting.selfReplay ? !battle.deckKeys.ContainsKey(account.key) : replay.recordBase.arenaLv != setting.arenaLv))
                {
                    continue;
                }
                if (setting.limit > 0 && replays.Count == setting.limit)
                {
                    break;
                }
                replays.Add(new SimpleBattleReplay() { recordBase = replay.recordBase, players = replay.players });
            }
            return new GetListReplayResponse(GameOPResultCode.Success, replays, setting);
        }

        ResponseBase GetReplayDetail(Account account, GetReplayDetailRequest request)
        {
            StandInBattle battle;
            if (!m_battles.TryGetValue(request.replayRecordKey, out battle) || battle.replay == null)
            {
                return new GetReplayDetailResponse(GameOPResultCode.CantFindReplayError, null);
            }
            return new GetReplayDetailResponse(GameOPResultCode.Success, battle.replay);
        }
    }
}
