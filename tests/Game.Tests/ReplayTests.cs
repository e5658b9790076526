// The battle history and the replays: each job as a user does it through the host, then what a replay rests on (a
// battle recorded and read back gives the same inputs, and they play to the same end).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dorvimex.Core.Libraries;
using Dorvimex.Game;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;
using Xunit;

public class ReplayTests
{
    // ---- helpers ----

    static ClientBattleControllerBase Battle { get { return ClientBattleControllerBase.Instance; } }

    /// <summary>
    /// First throws when no input is the player's own, so read this only where InMyBattle holds.
    /// </summary>
    static int MyIndex { get { return Battle.playerInputs.First(kv => kv.Value.isSelf).Key; } }

    /// <summary>
    /// The checks run in this order so that a missing controller or model stops the test before
    /// playerInputs is read.
    /// </summary>
    static bool InMyBattle { get { return Battle != null && Battle.runtimeModel != null && Battle.playerInputs.Values.Any(i => i.isSelf); } }

    static BattleInputPanel1 Panel { get { return (BattleInputPanel1)Host.Find("BattleInputPanel1"); } }

    // The player's turn, waiting for the player's action: the dice are offered.
    static bool MyTurn
    {
        get
        {
            // The model waiting for input is not enough. The panel's dice button and the player's
            // own controller must accept input too, so a roll clicked while this holds is one the
            // player may make.
            return InMyBattle && Battle.runtimeModel.currentPlayerIndex == MyIndex
                && Battle.runtimeModel.modelState == EBattleModelState.AcceptInputAction && Panel.diceButton.interactable
                && Battle.playerInputs[MyIndex].controllerState == EBattleModelState.AcceptInputAction;
        }
    }

    // The player rolls on the own turn and plays it out.
    static void RollMyTurn(GameRun game)
    {
        game.PlayUntil(() => MyTurn);
        // The turn is taken before the click. The wait ends when the current player changes or the
        // turn count moves on, and either one means the player's turn is over.
        int turn = Battle.runtimeModel.turnCount;
        game.Run("click BattleInputPanel1.OnClick_RollDice");
        game.PlayUntil(() => Battle.runtimeModel.currentPlayerIndex != MyIndex || Battle.runtimeModel.turnCount != turn);
    }

    // What the popup shows, from its header on.
    static string Popup(GameRun game, string name)
    {
        string shown = game.Show();
        // The section runs from its "[name]" header to the next line that starts with "[", or to
        // the end when it is the last one.
        int at = shown.IndexOf("[" + name + "]");
        Assert.True(at >= 0, name + " not shown:\n" + shown);
        // Searching from at + 1 skips the header's own bracket.
        int end = shown.IndexOf("\n[", at + 1);
        return end < 0 ? shown.Substring(at) : shown.Substring(at, end - at);
    }

    // An input as a replay records it: its class, turn and numbers (its random values are compared through the end
    // they lead to).
    static string Input(PlayerInputActionBase pia)
    {
        BattleRecordPIADBEntity r = pia.getRecord();
        // The random values are left out of this string. Only the class, the turn and the four int
        // parameters are compared.
        return string.Join("|", r.className, r.turn, r.intParam1, r.intParam2, r.intParam3, r.intParam4);
    }

    static string[] Inputs(BattleController battle)
    {
        // Only the inputs marked ShouldRecordInReplay are kept, since a replay holds just those.
        // Any others would make the played list and the replayed list differ.
        return battle.pastPIAQueue.Where(p => p.ShouldRecordInReplay).Select(Input).ToArray();
    }

    // Where a battle stands: the turn, each player's place, life, mana and hand, and who won.
    static string State(BattleModel model)
    {
        // For example "2: 1,0 life 6000 mana 30 hand 1,4 won; ..." for each player in index order.
        return model.turnCount + ": " + string.Join("; ", model.players.Select(p =>
            p.currentSlot.x + "," + p.currentSlot.y + " life " + p.currentLife + " mana " + p.currentMana
            + " hand " + string.Join(",", p.cardControl.hands.Values.Select(c => c.cardBaseExcel.ID))
            + (model.logger.GetBoolLog(ELogType.GameResult, p.playerIndex) ? " won" : "")));
    }

    // Logs in an account that has played the tutorial battles (the server's document holds the flag), so the deck
    // preview's start button looks for an online match.
    static void LogInPastTutorial(GameRun game, string account)
    {
        game.Login(account, "pw");
        game.UntilShown("MainPanel");
        // The flag is written straight into the server's document. The restart that follows makes
        // the client read it at the next login.
        Host.Server.EditDocument(account, d => d.playerFlag["FirstBattle"] = new PlayerFlagDBEntity() { playerKey = d.playerDBEntity.PlayerKey, flagName = "FirstBattle", flagValue = "1" });
        // Without this restart, the client still holds the document from before the edit.
        game.Restart();
        game.UntilShown("MainPanel");
    }

    // ---- jobs ----

    [Fact]
    public void HistoryPopupDuringABattleShowsEachTurnSoFar()
    {
        using (var game = new GameRun())
        {
            game.Login("hana", "pw");
            game.UntilShown("MainPanel");
            game.Run("click MainPanel.Onclick_Battle");
            game.UntilShown("NewMatchMakingPanel");
            game.Run("click NewDeckPanelInMatchPre.OnClick_Select");
            game.UntilShown("DeckPreviewPopup");
            game.Run("click DeckPreviewPopup.Onclick_MatchPrentendPvAI");
            // opened as soon as its bar shows, before anything is played: the first turn
            game.PlayUntil(() => game.Show().Contains("[BattleHistoryPopup]"));
            game.Run("click BattleHistoryPopup.OnClick_OnOff");
            Assert.Contains("text_turn: Turn 1", Popup(game, "BattleHistoryPopup"));
            game.Run("click BattleHistoryPopup.OnClick_OnOff");
            RollMyTurn(game);
            RollMyTurn(game);
            game.PlayUntil(() => MyTurn);

            // the turns played so far, the own moves of each
            game.Run("click BattleHistoryPopup.OnClick_OnOff");
            // MyIndex is read when the click is sent, and it names the player whose moves the
            // popup lists.
            game.Run("click BattleHistoryPopup.OnClick_Player " + MyIndex);
            game.Run("click BattleHistoryPopup.OnClick_Begin");
            // The two rolls above played turns 1 and 2. The current turn has no moves yet.
            for (int turn = 1; turn <= 2; turn++)
            {
                string page = Popup(game, "BattleHistoryPopup");
                Assert.Contains("text_turn: Turn " + turn, page);
                Assert.Contains("describe_text: hana stopped", page);
                game.Run("click BattleHistoryPopup.OnClick_Next");
            }
            // There are two players, 0 and 1, so this selects the opponent.
            game.Run("click BattleHistoryPopup.OnClick_Player " + (1 - MyIndex));
            Assert.Contains("describe_text: WalkingBot stopped", Popup(game, "BattleHistoryPopup"));
        }
    }

    [Fact]
    public void FinishedBattleIsInTheReplayListAndPlaysToItsEndAsItWasPlayed()
    {
        using (var game = new GameRun())
        {
            LogInPastTutorial(game, "ivy");
            game.Run("click MainPanel.Onclick_Battle");
            game.UntilShown("NewMatchMakingPanel");
            game.Run("click NewDeckPanelInMatchPre.OnClick_Select");
            game.UntilShown("DeckPreviewPopup");
            game.Run("click DeckPreviewPopup.OnClick_StartBattle");
            RollMyTurn(game);
            // The test concedes only at turn 2, so the record holds at least one roll.
            game.PlayUntil(() => Battle.runtimeModel.turnCount == 2 && MyTurn);
            game.Run("click BattleInputPanel1.OnClick_Concede");
            game.UntilShown("BattleResultPopup");
            // The inputs, the end state and the winner are taken now. After the replay starts,
            // Battle returns the replay's controller.
            string[] played = Inputs(Battle);
                    string end = State(Battle.dataModel);
            string winner = Battle.dataModel.players.First(p => Battle.dataModel.logger.GetBoolLog(ELogType.GameResult, p.playerIndex)).info.playerAccountName;
            Assert.Contains(played, i => i.StartsWith("FenleLin.RollDicePIAction"));

            game.Run("click BattleResultPopup.OnClick_BackToMenu");
            game.UntilShown("NewMatchMakingPanel");
            game.Run("click NewMatchMakingPanel.Onclick_BackToMain");
            game.UntilShown("MainPanel");
            game.Run("click MainPanel.Onclick_TvButton");
            // The list arrives after the popup opens, so the test waits for an entry and not just
            // for the popup.
            game.Until(() => Popup(game, "ReplayListPopup").Contains("txtReplayInfo: #"));
            string list = Popup(game, "ReplayListPopup");
            Assert.Contains("txtPlayerName: ivy", list);
            // The key is the text after "#" up to the first space. For example, "txtReplayInfo:
            // #12 ..." gives "12".
            string key = list.Substring(list.IndexOf("txtReplayInfo: #") + "txtReplayInfo: #".Length).Split(' ')[0];

            game.Run("click ReplayListPopup.OnClick_Watch " + key);
            // A long limit, since the replay plays the whole battle before its game-over popup
            // shows.
            game.UntilShown("ReplayGameoverPopup", 6000);
            Assert.IsType<ClientReplayBattleController>(Battle);
                Assert.Equal(played, Inputs(Battle));
            Assert.Equal(end, State(Battle.dataModel));
            Assert.Contains("resultText: " + winner, Popup(game, "ReplayGameoverPopup"));

            game.Run("click ReplayGameoverPopup.OnClick_Exit");
            game.UntilShown("ReplayListPopup");
            // After leaving, the bridge must no longer hold the replay's controller.
            Assert.False(BattleBridgeController.Instance.battleController is ClientReplayBattleController);
            Assert.DoesNotContain("[ReplayInputPanel]", game.Show());
        }
    }

    [Fact]
    public void ReplayThatCannotBeFoundIsAnsweredWithItsCodeAndNothingPlays()
    {
        using (var game = new GameRun())
        {
            game.Login("jon", "pw");
            game.UntilShown("MainPanel");
            game.Run("click MainPanel.Onclick_TvButton");
            game.UntilShown("ReplayListPopup");
            Assert.DoesNotContain("txtReplayInfo", Popup(game, "ReplayListPopup"));

            // The console is redirected to catch the response's log. The finally block restores it
            // even when the wait fails.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                game.Run("click ReplayListPopup.OnClick_Watch 999");
                game.Until(() => log.ToString().Contains("GetReplayDetailResponse"));
                // A few more frames, so a replay that starts after the response would have time to
                // show.
                game.Run("frames 2");
            }
            finally
            {
                Console.SetOut(console);
            }
            // The list for this account is empty, so key 999 cannot be found.
            Assert.Contains(GameOPResultCode.CantFindReplayError.ToString(), log.ToString());
            Assert.False(Battle is ClientReplayBattleController);
            Assert.Contains("[ReplayListPopup]", game.Show());
            Assert.DoesNotContain("[ReplayInputPanel]", game.Show());
        }
    }

    // ---- what a replay rests on ----

    [Fact]
    public void BattleRecordedAndReadBackGivesTheSameInputsAndPlaysToTheSameEnd()
    {
        StandIn.Reset();
        GameExcelManagerLoader.initialExcelManagers<int>("Assets/Resources/CSVData/");
        GameExcelManagerLoader.initialExcelManagers<string>("Assets/Resources/CSVData/");
        GameExcelManagerLoader.initialLocalization("en");
        // The private static field is replaced by reflection with a generator seeded 7. Together
        // with Unity's seed below, this makes the run repeat, and a rename of the field breaks
        // this line.
        typeof(RandomGenerator).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Random(7));
        UnityEngine.Random.InitState(7);

        // two AI players to the end of the battle (the game log names the client's battle controller of the run)
        new GameObject("client").AddComponent<ClientLocalAIBattleController>();
        var played = new GameObject("battle").AddComponent<BattleRulesTests.Battle>();
        BattleSettingAndAI bs = BattleSetting.GetFakeAIData(3, "Pe00003", 0, false);
        bs.battleSetting.initAsServer();
        played.SetData(bs.battleSetting);
        played.SetInputs(new Dictionary<int, BattleInputExecutorBase>
        {
            { 0, new GameObject("ai0").AddComponent<LocalAIBattleInput>() },
            { 1, new GameObject("ai1").AddComponent<LocalAIBattleInput>() },
        });
        // The end result is stored in over, which stops the frame loop below.
        played.Init(da => played.over = da);
        AIDecisionMaker.Instance.Init(bs.aIPlayerData);
        played.StartGame();
        // 200 * 60 = 12000 frames at most. The assert that follows catches a battle that did not
        // end in that time.
        for (int i = 0; i < 200 * 60 && played.over == null; i++) StandIn.RunFrame();
        Assert.NotNull(played.over);
        Assert.Contains(Inputs(played), i => i.StartsWith("FenleLin.UseCardPIAction"));

        // recorded as the server keeps it, carried as GetReplayDetailResponse carries it, and read back
        CompleteBattleReplay read = ProtoBuf.Serializer.DeepClone(BattleReplayManager.CreateBattleRecordGroup(played));
        Assert.True(read.IsValid());
        // Player 0's isWin must agree with the winning race of the battle that was played.
        Assert.Equal(played.over.winnerRace == played.dataModel.players[0].info.belongRace, read.players[0].isWin);

        // the inputs read back played on the setting read back, as the replay's client does (it determines nothing)
        BattleSetting setting = read.getFullBattleSetting();
        // The setting is read as a client here, while the played battle was read as a server.
        setting.initAsClient();
        var replay = new GameObject("replay").AddComponent<AIUseBattleController>();
        replay.SetData(setting);
        replay.Init();
        replay.StartGame();
        List<PlayerInputActionBase> inputs = read.GetPIAList();
        // All the recorded inputs are queued at once, and the replay plays on them with nothing
        // decided on its own side.
        replay.ResumeGameOperation(new Queue<PlayerInputActionBase>(inputs));
        Assert.Equal(Inputs(played), inputs.Select(Input).ToArray());
        Assert.Equal(State(played.dataModel), State(replay.dataModel));
    }
}
