using System;
using System.Linq;
using FenleLin;
using UnityEngine;
using Xunit;

public class ClientBattleTests
{
    /// <summary>
    /// The current battle controller; it can be null, so code that polls before a battle exists has
    /// to check it first.
    /// </summary>
    static ClientBattleControllerBase Battle { get { return ClientBattleControllerBase.Instance; } }

    static int MyIndex
    {
        // First throws when no input entry is marked isSelf, so this is only read inside a battle.
        get { return Battle.playerInputs.First(kv => kv.Value.isSelf).Key; }
    }

    static BattleInputPanel1 Panel { get { return (BattleInputPanel1)Host.Find("BattleInputPanel1"); } }

    // The player's turn, waiting for the player: the dice are offered.
    static bool MyTurnAwaitingInput
    {
        get
        {
            // The && order matters: MyIndex and Panel are only reached once a battle and its
            // runtime model exist. That lets PlayUntil poll this from the lobby.
            return Battle != null && Battle.runtimeModel != null && Battle.runtimeModel.currentPlayerIndex == MyIndex
                && Battle.runtimeModel.modelState == EBattleModelState.AcceptInputAction && Panel.diceButton.interactable;
        }
    }

    // Logs in, chooses the first deck on the match panel and starts the battle against the AI, as a user does.
    static void StartBattleAgainstAI(GameRun game, string account)
    {
        game.Login(account, "pw");
        game.UntilShown("MainPanel");
        game.Run("click MainPanel.Onclick_Battle");
        game.UntilShown("NewMatchMakingPanel");
        game.Run("click NewDeckPanelInMatchPre.OnClick_Select");
        game.UntilShown("DeckPreviewPopup");
        game.Run("click DeckPreviewPopup.Onclick_MatchPrentendPvAI");
        // The pretend player-versus-AI path must give the local AI controller; the later checks
        // read its model.
        Assert.IsType<ClientLocalAIBattleController>(Battle);
    }

    // Logs in and starts a local battle against the walking bot (which plays no card on the player) with the first deck.
    static void StartBattleAgainstBot(GameRun game, string account)
    {
        game.Login(account, "pw");
        game.UntilShown("MainPanel");
        // The deck is passed by key: the first key of the player's decks.
        game.Run("click BattleBridgeController.Start1v1Battle_Local " + ClientDataController.Instance.fromServerData.playerData.playerDeck.Keys.First());
        Assert.IsType<ClientLocalBattleController>(Battle);
    }

    // Where show says a player stands on the screen: the point of the life bar over the player's character.
    static string PlaceOf(GameRun game, int playerIndex)
    {
        // Show prints each life bar as "[UI_HPBar] at x,y" with the owner's nameText on the next
        // line.
        string name = "nameText: " + Battle.runtimeModel.getPlayer(playerIndex).info.playerAccountName;
        string[] shown = game.Show().Split('\n').Select(l => l.Trim()).ToArray();
        // Range stops one short of the end so that shown[i + 1] stays in range. First throws if
        // the player's bar is not shown.
        int at = Enumerable.Range(0, shown.Length - 1).First(i => shown[i].StartsWith("[UI_HPBar] at ") && shown[i + 1] == name);
        // "[UI_HPBar] at 120,340" becomes "120 340", two arguments for a drag command.
        return shown[at].Substring("[UI_HPBar] at ".Length).Replace(',', ' ');
    }

    [Fact]
    public void BattleAgainstAIFromTheLobbyTakesTurnsAndEndsWithTheResultAndTheLobby()
    {
        using (var game = new GameRun())
        {
            StartBattleAgainstAI(game, "dave");

            // two turns of the player's own: the panel takes the roll each time
            for (int turn = 0; turn < 2; turn++)
            {
                game.PlayUntil(() => MyTurnAwaitingInput);
                // Taken before the roll, so the wait below can tell this turn from the next.
                int turnCount = Battle.runtimeModel.turnCount;
                game.Run("click BattleInputPanel1.OnClick_RollDice");
                Assert.NotEqual(EBattleModelState.AcceptInputAction, Battle.runtimeModel.modelState);
                // A change of player or of turn count ends this turn. Without it, the next wait
                // for the player's turn could stop inside the turn just played.
                game.PlayUntil(() => Battle.runtimeModel.currentPlayerIndex != MyIndex || Battle.runtimeModel.turnCount != turnCount);
            }

            game.PlayUntil(() => MyTurnAwaitingInput);
            game.Run("click BattleInputPanel1.OnClick_Concede");
            game.UntilShown("BattleResultPopup");
            var popup = (BattleResultPopup)Host.Find("BattleResultPopup");
            game.Until(() => popup.OKBtn.activeInHierarchy, 600);    // the result's animation is over
            string result = game.Show();
            Assert.Contains("playerNameText: dave", result);
            Assert.Contains("playerNameText: WalkingBot", result);
            // Players are 0 and 1, so 1 - MyIndex is the other player; the popup shows that
            // player's count of cards used.
            Assert.Contains("cardsUsedText: " + Battle.runtimeModel.logger.GetIntLog(ELogType.CardsUsed, 1 - MyIndex), result);

            game.Run("click BattleResultPopup.OnClick_BackToMenu");
            game.UntilShown("NewMatchMakingPanel");
            // Back at the menu, the bridge holds no battle controller.
            Assert.Null(BattleBridgeController.Instance.battleController);
            Assert.DoesNotContain("[BattleInputPanel1]", game.Show());
        }
    }

    [Fact]
    public void DemoBattleBehindTheLobbyPlaysByItself()
    {
        using (var game = new GameRun())
        {
            game.Login("erin", "pw");
            game.UntilShown("MainPanel");
            // Until rather than PlayUntil: the demo battle runs with no player choices. It is
            // given up to 6000 frames to reach turn 3.
            game.Until(() => Battle is ClientDemoBattleController && Battle.runtimeModel != null && Battle.runtimeModel.turnCount >= 3, 6000);
            Assert.All(Battle.runtimeModel.players, p => Assert.NotNull(p.currentSlot));
            Assert.Contains("[MainPanel]", game.Show());
        }
    }

    // The offline test scene (horatest-local): its battle on map 1.0.0 gives the player (index 0) the dice; after the
    // roll the walking bot plays its turn and the player's comes back.
    [Fact]
    public void OfflineTestSceneBattleGoesFromThePlayerToTheBotAndBack()
    {
        using (var game = new GameRun("horatest-local"))
        {
            game.PlayUntil(() => MyTurnAwaitingInput);
            Assert.Equal("1.0.0", Battle.battleSetting.MapName);
            // The scene's battle seats the player at index 0, so the bot is index 1 below.
            Assert.Equal(0, MyIndex);
            game.Run("click BattleInputPanel1.OnClick_RollDice");
            game.PlayUntil(() => Battle.runtimeModel.currentPlayerIndex == 1);
            game.PlayUntil(() => MyTurnAwaitingInput);
            Assert.Contains(Battle.pastPIAQueue, pia => pia is RollDicePIAction && pia.playerIndex == 1);
        }
    }

    // A hand card dragged onto the board, let go over a player (where show puts the player's life bar): the input
    // panel's state checks the card's mana and its target before the card is used (a card on the enemy player, a
    // missile on a space; a banana peel wants an empty space, not one a player stands on).
    [Theory]
    [InlineData(10, 99, 1, null)]                                          // Sleepwalk, on the enemy player
    [InlineData(2, 99, 0, null)]                                           // Missile, on the player's own space
    [InlineData(1, 99, 0, "Battle card target not viable.")]              // Banana Peel, on the player's own space
    [InlineData(10, 0, 1, "Battle cannot play card mana not enough.")]    // Sleepwalk, too dear for the mana held
    public void HandCardDraggedOntoThePlayersIsCheckedForManaAndTarget(int cardId, int mana, int onEnemy, string refusal)
    {
        using (var game = new GameRun())
        {
            game.Login("fay", "pw");
            game.UntilShown("MainPanel");
            // Seven copies of one card make every hand card that card. The drag below then finds
            // it by name whatever is drawn.
            ClientDataController.Instance.fromServerData.playerData.playerDeck.Values.First().StoreCardList(Enumerable.Repeat(cardId, 7).ToList());
            game.Run("click BattleBridgeController.Start1v1Battle_Local " + ClientDataController.Instance.fromServerData.playerData.playerDeck.Keys.First());
            game.PlayUntil(() => MyTurnAwaitingInput);

            PlayerBase me = Battle.runtimeModel.getPlayer(MyIndex);
            // Mana can only go down here: 99 leaves it as it is, 0 leaves none.
            me.currentMana = Math.Min(me.currentMana, mana);
            string cardName = Dorvimex.Game.Entity.BaseCardExcelManager.Instance.GetDataByID(cardId).cardName;
            // Count taken before the drag; a used card adds exactly one.
            int used = Battle.dataModel.logger.GetIntLog(ELogType.CardsUsed, MyIndex);
            // onEnemy 1 drops the card on the other player's life bar, 0 on the player's own.
            game.Run("drag HandPanel." + cardName + " " + PlaceOf(game, onEnemy == 1 ? 1 - MyIndex : MyIndex));

            if (refusal == null)
            {
                Assert.DoesNotContain("[LifeTimeMessagePanel]", game.Show());
                Assert.Equal(used + 1, Battle.dataModel.logger.GetIntLog(ELogType.CardsUsed, MyIndex));
            }
            else
            {
                Assert.Contains("messageText: " + refusal, game.Show());
                Assert.Equal(used, Battle.dataModel.logger.GetIntLog(ELogType.CardsUsed, MyIndex));
                // A refused card leaves the dice offered; the turn is not spent.
                Assert.True(Panel.diceButton.interactable);
            }
        }
    }

    // The character's skill dragged onto the enemy: refused while it cools down (its counter shown), cast on the enemy once
    // it is ready.
    [Theory]
    [InlineData(false, "Battle active skill is in cd.")]
    [InlineData(true, null)]
    public void CharacterSkillDraggedOntoTheEnemyIsUsedOnlyWhenReady(bool ready, string refusal)
    {
        using (var game = new GameRun())
        {
            StartBattleAgainstBot(game, "ike");
            game.PlayUntil(() => MyTurnAwaitingInput);

            // Both models are set so they agree; the panel is then refreshed so show reflects the
            // change.
            Battle.dataModel.getPlayer(MyIndex).activeSkillCard.IsSkillUsable = ready;
            Battle.runtimeModel.getPlayer(MyIndex).activeSkillCard.IsSkillUsable = ready;
            Panel.RefreshUI(EUIType.Skill);
            // The cooldown counter is shown only while the skill is not ready.
            Assert.Equal(!ready, game.Show().Contains("skillTurnCountText"));
            game.Run("drag BattleInputPanel1.skillCard " + PlaceOf(game, 1 - MyIndex));

            if (refusal == null)
            {
                Assert.DoesNotContain("[LifeTimeMessagePanel]", game.Show());
                // Casting the skill makes it unusable again.
                Assert.False(Battle.dataModel.getPlayer(MyIndex).activeSkillCard.IsSkillUsable);
            }
            else
            {
                Assert.Contains("messageText: " + refusal, game.Show());
            }
        }
    }

    // A display action played while the player is waiting: one that has no handler finishes at once, one whose handler
    // waits for its effect clip to end finishes when the clip does; either way the player gets the turn back and rolls.
    [Theory]
    [InlineData("TriggerWonderDA")]
    [InlineData("CreateSmokeDA")]
    public void DisplayActionIsPlayedOutAndThePlayerGetsTheTurnBack(string actionName)
    {
        using (var game = new GameRun())
        {
            StartBattleAgainstBot(game, "gus");
            game.PlayUntil(() => MyTurnAwaitingInput);

            PlayerBase me = Battle.dataModel.getPlayer(MyIndex);
            DisplayActionBase action = actionName == "TriggerWonderDA"
                ? (DisplayActionBase)new TriggerWonderDA(MyIndex, null)
                : new CreateSmokeDA(me.currentSlot.x, me.currentSlot.y, Dorvimex.Game.Utilities.TriggerEvent.SmallBoom);
            // Confirms which case each row exercises: only CreateSmokeDA has a handler.
            Assert.Equal(actionName == "CreateSmokeDA", Battle.handlerTable.ContainsKey(action.GetType()));
            Battle.EnqueueDisplayAction(action);
            Battle.FinishDA(new TriggerNPCDA(MyIndex, "kick"));    // as the end of a display action fetches the next one

            // 600 frames are enough for either action to finish.
            game.PlayUntil(() => MyTurnAwaitingInput, 600);
            game.Run("click BattleInputPanel1.OnClick_RollDice");
            Assert.NotEqual(EBattleModelState.AcceptInputAction, Battle.runtimeModel.modelState);
        }
    }

    // Asked to discard (the discard request of a full hand), the player picks a hand card: it is discarded and the
    // turn passes once: one round starts and the other player plays one turn before the player's next one.
    [Fact]
    public void AskedToDiscardThePlayerPicksACardAndTheTurnPasses()
    {
        using (var game = new GameRun())
        {
            StartBattleAgainstBot(game, "jo");
            game.PlayUntil(() => MyTurnAwaitingInput);
            int me = MyIndex;

            // The player both discards and is asked to choose.
            Battle.EnqueueDisplayAction(new SelectDiscardDA(me, me));
            Battle.FinishDA(new TriggerNPCDA(me, "kick"));    // as the end of a display action fetches the next one
            game.UntilShown("DiscardPanel");
            // Hands are keyed by card index; the first key is discarded.
            int cardIndex = Battle.dataModel.getPlayer(me).cardControl.hands.Keys.First();
            game.Run("click DiscardPanel.OnClick_Discard " + cardIndex);
            Assert.False(Battle.dataModel.getPlayer(me).cardControl.hands.ContainsKey(cardIndex));

            // Only the actions added after this point are counted below.
            int pias = Battle.pastPIAQueue.Count;
            game.PlayUntil(() => MyTurnAwaitingInput);
            var played = Battle.pastPIAQueue.Skip(pias).ToList();
            Assert.Single(played, pia => pia is StartTurnPIAction);
            Assert.Single(played, pia => pia is PlayerStartTurnPIAction && pia.playerIndex != me);
            Assert.Single(played, pia => pia is RollDicePIAction && pia.playerIndex != me);
        }
    }

    // The character panel of the battle shows the character's active and passive skill icons.
    [Fact]
    public void CharacterInfoPanelShowsBothSkillIcons()
    {
        using (var game = new GameRun())
        {
            StartBattleAgainstBot(game, "hal");
            game.PlayUntil(() => MyTurnAwaitingInput);
            PlayerBase me = Battle.runtimeModel.getPlayer(MyIndex);

            var panel = OverlapUIManager.Instance.ShowPanel<BattleCharInfoPanel>();
            panel.SetData(me);
            // The first deck's character is 1051, named Little Lemon elsewhere in these tests.
            Assert.Equal("LittleLemon_Active", panel.activeSkillIcon.sprite.name);
            Assert.Equal("LittleLemon_Passive", panel.passiveSkillIcon.sprite.name);
        }
    }
}
