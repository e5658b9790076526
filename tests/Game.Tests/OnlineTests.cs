// Online play through the stand-in game server: matchmaking from the lobby (cancelled, then made), the online battle
// against the AI the client plays for the server, emoji, the battle's end with its chest, resuming a battle after the
// connection was lost, and inputs out of turn; then the sync and resume paths they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using FenleLin;
using Xunit;

public class OnlineTests
{
    // ---- helpers ----

    static PlayerData Mine { get { return ClientDataController.Instance.fromServerData.playerData; } }

    static ClientBattleControllerBase Battle { get { return ClientBattleControllerBase.Instance; } }

    /// <summary>
    /// The cast throws if the object found under that name is not a BattleInputPanel1.
    /// </summary>
    static BattleInputPanel1 Panel { get { return (BattleInputPanel1)Host.Find("BattleInputPanel1"); } }

    // The player (index 0 of the server's setting) and the AI the client plays (index 1).
    const int Me = 0;
    const int AI = 1;

    // Whose turn it is and whether that side waits for its input.
    static bool Awaiting(int playerIndex)
    {
        // The "is" test is false while there is no battle at all, so runtimeModel is never read on
        // null. Both the model and that player's input controller must accept input.
        return Battle is ClientConnectBattleController && Battle.runtimeModel != null
            && Battle.runtimeModel.currentPlayerIndex == playerIndex
            && Battle.runtimeModel.modelState == EBattleModelState.AcceptInputAction
            && Battle.playerInputs[playerIndex].controllerState == EBattleModelState.AcceptInputAction;
    }

    // Logs in (past the tutorial) and opens the preview of the first deck on the match panel, as a user does.
    static void OpenDeckPreview(GameRun game, string account)
    {
        game.LoginAfterTutorial(account, "pw");
        game.Run("click MainPanel.Onclick_Battle");
        game.UntilShown("NewMatchMakingPanel");
        game.Run("click NewDeckPanelInMatchPre.OnClick_Select");
        game.UntilShown("DeckPreviewPopup");
    }

    // Starts matchmaking from the deck preview and waits for the online battle's first turn of the player.
    static void StartOnlineBattle(GameRun game)
    {
        game.Run("click DeckPreviewPopup.OnClick_StartBattle");
        game.UntilShown("MatchIsMakingPanel");
        game.PlayUntil(() => Awaiting(Me));
    }

    // The player rolls on the player's turn; the AI plays its own turn; until the player's next turn.
    static void PlayARound(GameRun game)
    {
        // The turn is read before the roll. Awaiting(Me) is already true when the round starts, so
        // the wait also needs a later turnCount or it would return at once.
        int turn = Battle.runtimeModel.turnCount;
        game.Run("click BattleInputPanel1.OnClick_RollDice");
        game.PlayUntil(() => Awaiting(Me) && Battle.runtimeModel.turnCount > turn);
    }

    // What the game logs while the command runs (the code's answers are logged).
    static string Logged(GameRun game, string command)
    {
        // The console is swapped only while the command and two more frames run, so output logged
        // a frame after the command is caught too.
        System.IO.TextWriter console = Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        Console.SetOut(log);
        try
        {
            game.Run(command);
            game.Run("frames 2");
        }
        finally
        {
            // The console is restored in finally, so a failing command does not leave later output
            // captured.
            Console.SetOut(console);
        }
        return log.ToString();
    }

    // The server's answer to a request the test sends itself.
    static T Ask<T>(GameRun game, RequestBase request) where T : ResponseBase
    {
        T answer = null;
        // The callback is registered before the request is sent, so a quick answer is not missed.
        // It is removed again even when the wait fails.
        DorvimexPhotonClient.Instance.registerCallback<T>(r => answer = r);
        try
        {
            DorvimexPhotonClient.Instance.SendRequest(request);
            game.Until(() => answer != null);
        }
        finally
        {
            DorvimexPhotonClient.Instance.unregisterCallback<T>();
        }
        return answer;
    }

    // The active components of that class.
    static IEnumerable<T> Shown<T>() where T : UnityEngine.Component
    {
        // Only objects active in the hierarchy count, so hidden panels and bubbles are left out.
        return UnityEngine.StandIn.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());
    }

    // The state of a battle a player sees: the turn, whose it is, each player's life, mana, place and hand.
    static string State(BattleModel model)
    {
        // Turn 3 on player 0, with life 30, mana 2, slot (1,4) and hand keys 5 and 9, reads "3/0
        // 30,2,1:4,5.9" followed by the other player's part.
        return model.turnCount + "/" + model.currentPlayerIndex + " " + string.Join(" ", model.players.Select(p =>
            p.currentLife + "," + p.currentMana + "," + p.currentSlot.x + ":" + p.currentSlot.y + "," + string.Join(".", p.cardControl.hands.Keys)));
    }

    // ---- jobs ----

    // A new player starts matchmaking from the deck preview and cancels it while the server still looks for an
    // opponent: no battle comes of it. Started again, the player meets the AI and the online battle comes to the
    // player's turn.
    [Fact]
    public void MatchmakingIsCancelledOnceThenMeetsTheAIInTheOnlineBattle()
    {
        using (var game = new GameRun())
        {
            OpenDeckPreview(game, "olga");
            game.Run("click DeckPreviewPopup.OnClick_StartBattle");
            game.UntilShown("MatchIsMakingPanel");
            var matching = (MatchIsMakingPanel)Host.Find("MatchIsMakingPanel");
            game.Until(() => matching.cancelMatchButton.interactable);    // the server took the request
            game.Run("click MatchIsMakingPanel.OnClick_CancelMatch");
            // The panel must be gone before isMatching is checked, so the cancel has been handled.
            game.Until(() => !game.Show().Contains("[MatchIsMakingPanel]"));
            Assert.False(ConnectionController.Instance.isMatching);
            // The wait gives a match that was still on its way the time to arrive. None must come.
            game.Run("wait 5");
            Assert.IsNotType<ClientConnectBattleController>(Battle);
            // A RoomID of 0 on the server's document means the player was left in no room.
            Assert.Equal(0, Host.Server.GetDocument("olga").playerDBEntity.RoomID);

            game.Run("click NewDeckPanelInMatchPre.OnClick_Select");
            game.UntilShown("DeckPreviewPopup");
            StartOnlineBattle(game);
            Assert.Equal("Rookie", Battle.runtimeModel.getPlayer(AI).info.playerAccountName);
            // The room the server saved for the player is the one the client's battle runs in.
            Assert.Equal(Host.Server.GetDocument("olga").playerDBEntity.RoomID, Battle.battleSetting.roomId);
            Assert.True(Panel.diceButton.interactable);
        }
    }

    // The online battle played with the panel's clicks: each roll goes through the server, which answers with the
    // inputs its battle logic executed (the AI's turns too); the client's battle holds what the server's holds. The
    // player concedes: the result popup, then the lobby.
    [Fact]
    public void OnlineBattleIsPlayedThroughTheServerToItsEnd()
    {
        using (var game = new GameRun())
        {
            OpenDeckPreview(game, "pete");
            StartOnlineBattle(game);
            PlayARound(game);
            PlayARound(game);

            // The server's record of the room is asked for directly. Its inputs must match the
            // client's by type and player index, in order.
            var resumed = Ask<ResumeGameResponse>(game, new ResumeGameRequest(Battle.battleSetting.roomId));
            Assert.Equal(resumed.pastPIA.Select(p => p.GetType().Name + p.playerIndex), Battle.pastPIAQueue.Select(p => p.GetType().Name + p.playerIndex));
            Assert.Contains(Battle.pastPIAQueue, p => p is RollDicePIAction && p.playerIndex == AI);
            // After a full round nothing is pending, so the client's data and runtime models must
            // hold the same state.
            Assert.Equal(State(Battle.dataModel), State(Battle.runtimeModel));

            game.Run("click BattleInputPanel1.OnClick_Concede");
            game.UntilShown("BattleResultPopup");
            var popup = (BattleResultPopup)Host.Find("BattleResultPopup");
            game.Until(() => popup.OKBtn.activeInHierarchy, 600);
            Assert.NotNull(popup.finishBattleEvent);
            Assert.Equal(EBattleResult.Lose, popup.finishBattleEvent.eloTable["pete"].battleResult);
            Assert.Equal(0, popup.finishBattleEvent.eloTable["pete"].afterElo);    // arena 1 takes 30 off, not below 0
            Assert.Contains("playerNameText: Rookie", game.Show());
            game.Run("click BattleResultPopup.OnClick_BackToMenu");
            game.UntilShown("NewMatchMakingPanel");
            // The battle is counted both in the client's copy of the player and in the server's
            // document.
            Assert.Equal(1, Mine.playerDBEntity.TotalPlayCount);
            Assert.Equal(1, Host.Server.GetDocument("pete").playerDBEntity.TotalPlayCount);
        }
    }

    // An emoji picked on the battle panel goes to the server, which passes it to the battle's players: the player's
    // bubble shows it.
    [Fact]
    public void EmojiIsPassedThroughTheServerAndShown()
    {
        using (var game = new GameRun())
        {
            OpenDeckPreview(game, "quin");
            StartOnlineBattle(game);
            // The emoji name is the player character's image name with "_Happy" added.
            string emoji = Battle.runtimeModel.getPlayer(Me).characterCard.cardBaseExcel.imageName + "_Happy";

            // One capture holds both the request going out and the event the server passes back.
            string log = Logged(game, "click BattleInputPanel1.OnClick_Emoji " + emoji);
            Assert.Contains("request PlayerPassEmojiRequest", log);
            Assert.Contains("event PlayerPassEmojiEvent", log);
            game.Until(() => Shown<UI_EmojiBubble>().Any(), 60);
            // Single also checks that exactly one bubble is shown.
            var bubble = Shown<UI_EmojiBubble>().Single();
            Assert.Same(Battle.playerBehaList[Me].headPos, bubble.anchorPoint);
        }
    }

    // The AI (played by this client) gives up: the server's end of the battle brings the winner's chest of the chest
    // cycle, the battle counts, the ELO raised by arena 1's winPlusRatio (30) and money from its range (30 to 60),
    // shown on the result popup; back in the lobby the chest is in the chest panel.
    [Fact]
    public void WonBattleBringsTheChestToTheResultAndTheLobby()
    {
        using (var game = new GameRun())
        {
            OpenDeckPreview(game, "rosa");
            StartOnlineBattle(game);
            // The ELO is read before the battle, so the +30 below is measured from it.
            int elo = Mine.playerDBEntity.ELO;
            game.Run("click BattleInputPanel1.OnClick_RollDice");
            game.PlayUntil(() => Awaiting(AI));
            // The AI, played by this client, concedes on its own turn, so the player wins.
            game.Run("click ConnectSelfAIBattleInput.Concede 1");

            game.UntilShown("BattleResultPopup");
            var popup = (BattleResultPopup)Host.Find("BattleResultPopup");
            game.Until(() => popup.OKBtn.activeInHierarchy, 600);
            FinishBattleEvent finish = popup.finishBattleEvent;
            Assert.Equal(EBattleResult.Win, finish.eloTable["rosa"].battleResult);
            Assert.Equal(EAfterBattleChestStatus.WinnerChest_Normal, finish.chestStatus);
            string shown = game.Show();
            Assert.Contains("chestNameText: Wooden Chest", shown);
            Assert.Contains("modifyArenaPointText: (+30)", shown);
            int money = finish.finalReward.rewards.Single().quantity;
            Assert.InRange(money, 30, 60);
            Assert.Contains("moneyText: " + money, shown);
            // The won chest is the only one, both on the client and on the server, because a new
            // player starts with none.
            Assert.Equal(new[] { finish.chestDBEntity.Key }, Mine.playerChest.Keys.ToArray());
            Assert.Equal(new[] { finish.chestDBEntity.Key }, Host.Server.GetDocument("rosa").playerChest.Keys.ToArray());
            // With a starting ELO of e, the result is one play, one win, e + 30, and money equal
            // to the shown reward.
            Assert.Equal(new[] { 1, 1, elo + 30, money }, new[] { Mine.playerDBEntity.TotalPlayCount, Mine.playerDBEntity.WinCount, Mine.playerDBEntity.ELO, Mine.playerDBEntity.AccountMoney });
            Assert.Equal(new[] { elo + 30, money }, new[] { Host.Server.GetDocument("rosa").playerDBEntity.ELO, Host.Server.GetDocument("rosa").playerDBEntity.AccountMoney });

            game.Run("click BattleResultPopup.OnClick_BackToMenu");
            game.UntilShown("NewMatchMakingPanel");
            game.Run("click NewMatchMakingPanel.Onclick_BackToMain");
            game.UntilShown("MainPanel");
            game.Run("click MainPanel.Onclick_ChestButton");
            game.UntilShown("MainChestPanel");
            Assert.Equal(finish.chestDBEntity.Key, ((ChestScript)Host.Find("ChestScript")).myChest.Key);
        }
    }

    // The connection is lost in a battle (the player logs out, or the game is closed and started again): at the next
    // login the resume popup offers the battle, which comes back where it was (the same turn, lives, mana, places
    // and hand) and goes on through the server.
    [Theory]
    [InlineData("logout")]
    [InlineData("restart")]
    public void LostBattleIsResumedAtTheNextLoginWhereItWas(string how)
    {
        using (var game = new GameRun())
        {
            OpenDeckPreview(game, "sam");
            StartOnlineBattle(game);
            PlayARound(game);
            // The state is taken after a full round, so the resumed battle has past inputs to
            // restore.
            string before = State(Battle.dataModel);

            if (how == "logout")
            {
                game.Run("click NewBottomBar.OnClick_LogOut");
                game.Login("sam", "pw");
            }
            else
            {
                game.Restart();
            }
            game.UntilShown("ResumingGamePanel");
            // After the resume the battle runs on the reconnect controller, and the player's turn
            // must be awaiting input again.
            game.Until(() => Battle is ClientReConnectBattleController && Awaiting(Me));
            Assert.Equal(before, State(Battle.dataModel));
            Assert.Equal(before, State(Battle.runtimeModel));
            // "\r" is removed so the check holds whatever line endings Show uses.
            Assert.Contains("[HandPanel]\n  nameText:", game.Show().Replace("\r", ""));

            PlayARound(game);
            // Playing on after the resume does not switch back to another controller.
            Assert.IsType<ClientReConnectBattleController>(Battle);
        }
    }

    // The player lets the turn's time run out: the panel takes no more input, the server ends the turn (its clock
    // started when the player showed the turn), the AI plays, and the player's next turn takes the dice again.
    [Fact]
    public void TurnWhoseTimeRunsOutPassesToTheAI()
    {
        using (var game = new GameRun())
        {
            OpenDeckPreview(game, "uma");
            StartOnlineBattle(game);
            int turn = Battle.runtimeModel.turnCount;
            // Waiting one more than the turn's time leaves the server's clock no room to still be
            // running.
            game.Run("wait " + (Battle.battleSetting.turnTime + 1));
            Assert.Contains(Battle.pastPIAQueue, p => p is SyncChangeTurnPIAction);
            // The turn ended without any roll from the player.
            Assert.DoesNotContain(Battle.pastPIAQueue, p => p is RollDicePIAction && p.playerIndex == Me);

            game.PlayUntil(() => Awaiting(Me) && Battle.runtimeModel.turnCount > turn);
            Assert.Contains(Battle.pastPIAQueue, p => p is RollDicePIAction && p.playerIndex == AI);
            PlayARound(game);
        }
    }

    // The online test scene (horatest) logs in by the typed name, asks for a match with the account's first deck and
    // plays the battle the server sends on the battle controller its inspector holds, to the battle's end (the scene
    // takes no finish-battle event: its result popup comes after the wait for it).
    [Fact]
    public void TestSceneLogsInAndPlaysTheOnlineBattle()
    {
        using (var game = new GameRun("horatest"))
        {
            game.UntilShown("LoginPanel");
            game.Run("type LoginPanel.inpAccountName vic");
            game.Run("click LoginPanel.OnClick_Login");
            // The dice button must be usable too, not just the model waiting.
            game.Until(() => Awaiting(Me) && Panel.diceButton.interactable);
            Assert.Same(HoraTestGameController.Instance.battleController, Battle);
            PlayARound(game);
            // The AI's turn left either a roll or a used card.
            Assert.Contains(Battle.pastPIAQueue, p => p.playerIndex == AI && (p is RollDicePIAction || p is UseCardPIAction));

            game.Run("click BattleInputPanel1.OnClick_Concede");
            // This scene shows no result popup before the wait, so the model's Finish state marks
            // the end.
            game.Until(() => Battle.runtimeModel.modelState == EBattleModelState.Finish);
            Assert.IsType<ConcedePIAction>(Battle.pastPIAQueue.Last());
        }
    }

    // On the AI's turn the player's dice click gets the code's answer (not this player's turn) and sends nothing; an
    // input for the player sent out of turn anyway is refused by the server's battle logic with the same code.
    [Fact]
    public void InputOutOfTurnIsRefusedWithTheCodesAnswer()
    {
        using (var game = new GameRun())
        {
            OpenDeckPreview(game, "tess");
            StartOnlineBattle(game);
            game.Run("click BattleInputPanel1.OnClick_RollDice");
            game.PlayUntil(() => Awaiting(AI));
            // This is a function so the rolls are counted again at the end.
            Func<int> myRolls = () => Battle.pastPIAQueue.Count(p => p is RollDicePIAction && p.playerIndex == Me);
            int rolled = myRolls();

            // The click is answered locally with the refusal code and no roll is sent.
            Assert.Contains("Battle_NotThisPlayersTurn", Logged(game, "click BattleInputPanel1.OnClick_RollDice"));
            // The same input goes straight to the server, past the panel, and gets the same code.
            var refused = Ask<BattlePlayerInputResponse>(game, new BattlePlayerInputRequest(Battle.battleSetting.roomId, "tess", new RollDicePIAction(Me)));
            Assert.Equal(GameOPResultCode.Battle_NotThisPlayersTurn, refused.result);

            game.PlayUntil(() => Awaiting(Me));
            // Neither the click nor the direct request added a roll before the player's next turn.
            Assert.Equal(rolled, myRolls());
        }
    }
}
