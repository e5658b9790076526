using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial (Resources/Tutorial/0, the steps of a new account): its steps as the user does what each asks, the
// scripted first battle, its cheats on the server, and where the next login goes on.
public class TutorialTests
{
    static Dorvimex.Game.Data.PlayerData Server { get { return Host.Server.GetDocument("tutee"); } }

    static void UntilSaid(GameRun game, string talk, int maxFrames = 1200)
    {
        // The default wait is 1200 frames. Steps that wait on a battle pass a longer one.
        game.Until(() => game.Show().Contains("txtContent: " + talk), maxFrames);
    }

    // A new account, led by the talk to its first battle, at the battle's forced roll.
    static void UntilTheForcedRoll(GameRun game, string account)
    {
        game.Login(account, "pw");
        UntilSaid(game, "Hi! I am Hora. Let me show you around.");
        // A tap at the screen's centre moves the talk on.
        game.Run("mouse 960 540");
        UntilSaid(game, "Tap Battle to get ready for your first battle.");
        game.Run("click MainPanel.Onclick_Battle");
        UntilSaid(game, "Pick your deck.");
        game.Run("click NewDeckPanelInMatchPre.OnClick_Select");
        UntilSaid(game, "Press Start to begin your first battle!");
        game.Run("click DeckPreviewPopup.OnClick_StartBattle");
        // This uses a longer wait, since the battle has to load before its first step speaks.
        UntilSaid(game, "Welcome! Roll the dice to move.", 3000);
    }

    // Rolls once the dice are offered, pressing them as a finger does: the click, then its release.
    static void Roll(GameRun game)
    {
        // The panel is looked up on each poll, since it exists only once the battle shows.
        game.Until(() => ((BattleInputPanel1)Host.Find("BattleInputPanel1")).diceButton.interactable, 3000);
        game.Run("click BattleInputPanel1.OnClick_RollDice");
        game.Run("mouse 960 540");
    }

    [Fact]
    public void ANewAccountIsLedThroughItsFirstBattleAndItsFirstChestAndThenLogsInStraightToTheLobby()
    {
        using (var game = new GameRun())
        {
            // the scripted battle: the opponent moves first, then the player must roll, and roll again at the next turn
            UntilTheForcedRoll(game, "tutee");
            // The scripted opponent Jintaro starts with 6000 life.
            Assert.Contains("nameText: Jintaro\n  hpText: 6000", game.Show());
            Roll(game);
            UntilSaid(game, "Each turn, roll the dice and move.", 3000);
            Roll(game);
            // A few frames let the next step's talk show before it is read.
            game.Run("frames 10");
            Assert.Contains("txtContent: Drag a card onto a target to play it.", game.Show());

            // at the next turn the battle step ends: its cheat gives the first chest and the diamonds, its flag is set
            game.PlayUntil(() => Server.playerFlag.ContainsKey("FirstBattle"));
            Assert.Equal("first", Server.playerChest.Values.Single().ChestTypeID);
            Assert.Equal(20, Server.playerDBEntity.AccountDiamond);

            // the next login: the first chest is opened by its cheat, then the last step
            game.Restart();
            UntilSaid(game, "Your first chest is open: its cards and coins are yours!");
            game.Until(() => Server.playerFlag.ContainsKey("FinishEconomic_Skip"));
            game.Run("mouse 960 540");
            UntilSaid(game, "Your new cards are in your deck. Have fun!");
            Assert.Empty(Server.playerChest);
            // The chest's cards went into the deck, whose character card is 1011.
            Assert.Equal(1011, Server.playerDeck.Values.First().CharacterCardId);
            game.Run("mouse 960 540");
            game.Run("frames 10");
            Assert.DoesNotContain("[Tutorial_TalkArea]", game.Show());

            game.Restart();
            game.UntilShown("MainPanel");
            // 30 frames give time for any step that would start late to show.
            game.Run("frames 30");
            Assert.DoesNotContain("[Tutorial_TalkArea]", game.Show());
        }
    }

    // Taps and a card do not lift the forced roll: its step ends with the roll.
    [Fact]
    public void TheForcedRollHoldsAgainstTapsUntilTheRoll()
    {
        using (var game = new GameRun())
        {
            UntilTheForcedRoll(game, "tapper");
            string[] shown = game.Show().Split('\n').Select(l => l.Trim()).ToArray();
            // The line after the "[HandPanel]" header names the first card in the hand.
            string card = shown[Array.IndexOf(shown, "[HandPanel]") + 1].Replace("nameText: ", "");
            game.Run("mouse 960 540");
            game.Run("frames 5");
            game.Run("mouse 960 540");
            // Dragging the card onto the map is refused with the tutorial's message, and the
            // forced roll stays.
            game.Run("drag HandPanel." + card + " 451 583");
            Assert.Contains("Battle tutorial wrong action.", game.Show());
            game.Run("frames 5");
            Assert.Contains("txtContent: Welcome! Roll the dice to move.", game.Show());
            Roll(game);
            UntilSaid(game, "Each turn, roll the dice and move.", 3000);
        }
    }

    // A logout in the tutorial's battle (the options panel's) leaves no step and nothing of the battle: the next new
    // account starts at its own first step.
    [Fact]
    public void ALogoutDuringTheTutorialLeavesNoStepRunning()
    {
        using (var game = new GameRun())
        {
            UntilTheForcedRoll(game, "leaver");
            game.Run("click NewBottomBar.OnClick_Setting");
            game.Run("click OptionsPanel.OnClick_Logout btn_Logout");
            game.Run("click TwoButtonPopUpPanel.OnClick_ButtonOne");
            game.UntilShown("LoginPanelNew");
            // After the logout, no tutorial step is left current.
            Assert.Null(TutorialRuntimeManager.instance.currentLeaf);
            Assert.DoesNotContain("[Tutorial_TalkArea]", game.Show());

            game.Login("comer", "pw");
            UntilSaid(game, "Hi! I am Hora. Let me show you around.");
            Assert.DoesNotContain("[BattleInputPanel1]", game.Show());
        }
    }

    /// <summary>
    /// Slot (-1,-1) is the default for a card with no slot target. The caster is player 1, the
    /// player.
    /// </summary>
    static FenleLin.UseCardPIAction Card(int cardIndex, int targetPlayer, int x = -1, int y = -1, bool isFromDeck = true)
    {
        return new FenleLin.UseCardPIAction(1, new FenleLin.UsingCardInput
        {
            casterIndex = 1, isFromDeck = isFromDeck, cardIndex = cardIndex, targetPlayerIndex = targetPlayer,
            targetSlot = new FenleLin.MapSlotCoordinate { x = x, y = y }
        });
    }

    // The first scripted battle's forced moves (the player is index 1): each kind of other move gets its own refusal; the
    // forced move goes on to the battle's own checks.
    [Fact]
    public void AForcedMoveRefusesAnotherActionDeckCardOrTarget()
    {
        using (var game = new GameRun())
        {
            game.Login("forcee", "pw");
            game.UntilShown("MainPanel");
            BattleBridgeController.Instance.StartTutorialFakeBattle(ClientDataController.Instance.fromServerData.playerData.playerDeck.Keys.First());
            var battle = ClientTutorialFakeBattleController.SpecificInstance;
            // The test waits until it is player 1's turn, so the checks below are made at the
            // player's own turn.
            game.Until(() => battle.dataModel != null && battle.dataModel.currentPlayerIndex == 1, 3000);
            var cards = battle.dataModel.players[1].cardControl.allCards;
            // The card keys are found by their table IDs, 4 and 1.
            int luckySix = cards.First(kv => kv.Value.cardBaseExcel.ID == 4).Key, banana = cards.First(kv => kv.Value.cardBaseExcel.ID == 1).Key;
            Func<int, FenleLin.PlayerInputActionBase, string> check = (forced, move) =>
            {
                // Every check shares one battle, so the forced move is set again before each one.
                battle.SetCurrentForceActionID = forced;
                return battle.CheckForcePIAction(move).ToString();
            };

            // Forced move 200 wants the roll: a card is refused and the roll passes.
            Assert.Equal("BattleTutorial_WrongAction", check(200, Card(banana, 0)));
            Assert.DoesNotContain("BattleTutorial", check(200, new FenleLin.RollDicePIAction(1)));
            // Forced move 1 wants card 4 from the hand played on player 1. Each part that differs
            // gets its own refusal.
            Assert.Equal("BattleTutorial_WrongAction", check(1, new FenleLin.RollDicePIAction(1)));
            Assert.Equal("BattleTutorial_WrongDeck", check(1, Card(luckySix, 1, isFromDeck: false)));
            Assert.Equal("BattleTutorial_WrongCard", check(1, Card(banana, 1)));
            Assert.Equal("BattleTutorial_WrongTarget", check(1, Card(luckySix, 0)));
            Assert.DoesNotContain("BattleTutorial", check(1, Card(luckySix, 1)));
            // Forced move 2 wants card 1 on slot (7,6). Slot (6,7), with the numbers swapped, is
            // refused.
            Assert.Equal("BattleTutorial_WrongTarget", check(2, Card(banana, -1, 6, 7)));
            Assert.DoesNotContain("BattleTutorial", check(2, Card(banana, -1, 7, 6)));
            Assert.Equal("BattleTutorial_WrongAction", check(0, new FenleLin.RollDicePIAction(1)));
            // With forcing turned off, the same roll that forced move 0 refused now passes.
            battle.SetIsForceAction = false;
            Assert.DoesNotContain("BattleTutorial", check(0, new FenleLin.RollDicePIAction(1)));
        }
    }

    // A step's conditions: a flag not set reads as empty, numbers compare as numbers, other values as text.
    [Theory]
    [InlineData("TempFlag", "", "Equal", true)]
    [InlineData("10", "9", "Greater", true)]
    [InlineData("b", "a", "Greater", true)]
    public void AStepConditionReadsItsValuesAndComparesThemByItsRule(string value1, string value2, string rule, bool holds)
    {
        StandIn.Reset();
        // The "TempFlag" row reads a flag that was never set. It reads as "", which equals the
        // empty value2.
        bool isFlag = value1 == "TempFlag";
        var condition = new TutorialCondition
        {
            value1_Type = isFlag ? ETutorialConditionType.TempFlag : ETutorialConditionType.FixedValue,
            value1_Index = isFlag ? "NotSet" : value1,
            value2_Index = value2,
            compareRule = (EComapreRule)Enum.Parse(typeof(EComapreRule), rule),
        };
        // "10" is greater than "9" only when compared as numbers. As text it would sort first,
        // while "b" over "a" holds as text.
        Assert.Equal(holds, condition.GetCheckResult());
    }
}
