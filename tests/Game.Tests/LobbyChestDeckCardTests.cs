// The lobby's chest, deck, card and arena screens, run through the host as a user does.
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Xunit;

/// <summary>
/// Two kinds of test share these helpers. Some log in through the host, drive the panels and
/// compare the server's document with the client's copy. Others build a document in memory and run
/// one game operation's execute or check on it directly.
/// </summary>
public class LobbyChestDeckCardTests
{
    // Logs a new account in, changes its server document (as an edit of its database rows), then starts the
    // game again so the client loads the changed document.
    static GameRun LoggedIn(string account, Action<PlayerData> edit = null)
    {
        GameRun game = new GameRun();
        game.Login(account, "pw");
        game.UntilShown("MainPanel");
        if (edit != null)
        {
            // If the edit fails, the test stops here instead of later with a confusing mismatch in
            // chests, cards or decks.
            Assert.True(Host.Server.EditDocument(account, edit));
            game.Restart();
            game.UntilShown("MainPanel");
        }
        // The caller owns the returned run and disposes it with using, which quits the host and
        // deletes this run's PlayerPrefs file.
        return game;
    }

    /// <summary>
    /// Writes or replaces the chest under key, owned by the document's player and at arena level 0.
    /// Its start time is left for the caller to set (the minutes overload further down does that).
    /// </summary>
    static void AddChest(PlayerData document, int key, string type, EChestActiveStatus status)
    {
        document.playerChest[key] = new ChestDBEntity()
        {
            Key = key,
            PlayerKey = document.loginData.PlayerKey,
            ChestTypeID = type,
            ArenaLv = 0,
            ActiveStatus = status,
        };
    }

    /// <summary>
    /// The client's copy of the player document, read next to the server's to show that a change
    /// reached both sides.
    /// </summary>
    static PlayerData Client
    {
        get { return ClientDataController.Instance.fromServerData.playerData; }
    }

    [Fact]
    public void ChestCountsDownThenOpensWithItsRewards()
    {
        // Chest 901, of type first, starts out waiting in Cycle_Idle; the info panel's button is
        // what starts its countdown.
        using (GameRun game = LoggedIn("chester", d => AddChest(d, 901, "first", EChestActiveStatus.Cycle_Idle)))
        {
            game.Run("click MainPanel.Onclick_ChestButton");
            game.UntilShown("MainChestPanel");
            game.Run("click ChestScript.Onclick_Me");
            game.UntilShown("ChestInfoPanel");
            game.Run("click ChestInfoPanel.OperateButton");
            // The test waits on the server document first, so the stored countdown is known before
            // the scheduled notification is looked for.
            game.Until(() => Host.Server.GetDocument("chester").playerChest[901].ActiveStatus == EChestActiveStatus.Cycle_Countdown);
            game.Until(() => SA.Android.App.AN_NotificationManager.Scheduled.Any(r => r.Trigger.Delay == TimeSpan.FromSeconds(5))); // unlocked then

            // Six seconds covers the 5-second delay of that notification with a second to spare,
            // so the next tap finds the chest ready.
            game.Run("wait 6");
            game.Run("click ChestScript.Onclick_Me");
            game.UntilShown("GetRewardPanel");
            // Tapping the chest opens it and takes its rewards out one by one, then shows them all.
            for (int i = 0; i < 6 && !game.Show().Contains("fadeInText: YOU Got"); i++)
            {
                // There are at most six taps; if the summary text never appears, the Contains
                // assert after the loop fails. Each step's screen is printed to the test output.
                game.Run("click GetRewardPanel.Onclick_Chest");
                game.Run("wait 1");
                Console.WriteLine(game.Show());
            }
            Assert.Contains("fadeInText: YOU Got", game.Show());
            game.Run("click GetRewardPanel.Onclick_FinishOpen");
            // Waiting until the client drops key 901 lets the finish go to the server and back
            // before the server document is read below.
            game.Until(() => !Client.playerChest.ContainsKey(901));

            // The Welcome chest of arena 1: 50 money and 10 card pieces.
            PlayerData server = Host.Server.GetDocument("chester");
            Assert.Empty(server.playerChest);
            Assert.Equal(50, server.playerDBEntity.AccountMoney);
            Assert.Equal(10, server.playerCard.Values.Sum(c => c.CardPiece));
            // A second lets the money label refresh before the screen is read.
            game.Run("wait 1");
            Assert.Contains("moneyText: 50", game.Show());

            // The card with the most pieces is chosen. Its info panel must show that piece count
            // out of 2, the pieces its next level needs.
            CardDBEntity most = server.playerCard.Values.OrderByDescending(c => c.CardPiece).First();
            game.Run("click NewBottomBar.ChangeMainPanel 1");
            game.UntilShown("NewCardDeckPanel");
            // Page turns stop as soon as an active slot shows the card, so there are at most
            // three. CardSlot then throws if the card is on none of the four pages.
            for (int page = 0; page < 3 && !AnyCardSlot(most.CardID); page++)
            {
                game.Run("click NewCardDeckPanel.ShowNextPageData");
            }
            Tap(CardSlot(most.CardID));
            game.UntilShown("CardInfoPanel");
            Assert.Contains("pieceText: " + most.CardPiece + "/2", game.Show());
        }
    }

    // A chest counts down, so the other one's button is the diamond price: ceil(15 min / ONE_DIAMOND_FOR_MINUTE) = 2.
    [Fact]
    public void ChestOpensWithDiamondsWhileAnotherCountsDown()
    {
        using (GameRun game = LoggedIn("gem", d =>
        {
            // Chest 902 has counted down since now, so chest 901 cannot start its own countdown
            // and its button offers diamonds instead. 3 diamonds cover the price of 2.
            AddChest(d, 901, "wooden", EChestActiveStatus.Cycle_Idle);
            AddChest(d, 902, "wooden", EChestActiveStatus.Cycle_Countdown);
            d.playerChest[902].ChestStartTime = Dorvimex.Core.TimeControl.GetNowTime();
            d.playerDBEntity.AccountDiamond = 3;
        }))
        {
            game.Run("click MainPanel.Onclick_ChestButton");
            game.UntilShown("MainChestPanel");
            game.Run("click ChestScript.Onclick_Me");
            game.UntilShown("ChestInfoPanel");
            Assert.Contains("requireResText: 2", game.Show());
            game.Run("click ChestInfoPanel.OperateButton");
            game.UntilShown("GetRewardPanel");
            // Skip goes straight to the summary, so the rewards need no tapping through before the
            // finish.
            game.Run("click GetRewardPanel.OnClick_Skip");
            game.Run("click GetRewardPanel.Onclick_FinishOpen");
            game.Until(() => !Client.playerChest.ContainsKey(901));

            PlayerData server = Host.Server.GetDocument("gem");
            // Only the counting chest 902 remains on the server.
            Assert.Equal(new[] { 902 }, server.playerChest.Keys.ToArray());
            // At least one of the three diamonds is left, because the price was at most 2. The
            // client's count must match the server's.
            Assert.True(server.playerDBEntity.AccountDiamond >= 1);
            Assert.Equal(server.playerDBEntity.AccountDiamond, Client.playerDBEntity.AccountDiamond);
            // A wooden chest's money varies, so only the range 20 to 40 is checked.
            Assert.InRange(server.playerDBEntity.AccountMoney, 20, 40);
        }
    }

    // Two ready chests opened one after the other in one run: the reward panel, kept from the first, is tapped through
    // each time (its chest, hidden at the end of the first, is back for the second).
    [Fact]
    public void TwoChestsOpenOneAfterTheOtherEachTappedThrough()
    {
        // Both chests have counted 15 minutes, a wooden chest's full time, so each is ready to
        // open without waiting.
        using (GameRun game = LoggedIn("twice", d => { AddChest(d, 901, "wooden", 15); AddChest(d, 902, "wooden", 15); }))
        {
            game.Run("click MainPanel.Onclick_ChestButton");
            game.UntilShown("MainChestPanel");
            // left is the number of chests the client must still hold after each opening: 1 after
            // the first, 0 after the second.
            for (int left = 1; left >= 0; left--)
            {
                // The host's click reaches the first active chest, so after one is opened the same
                // click reaches the other.
                game.Run("click ChestScript.Onclick_Me");
                game.UntilShown("GetRewardPanel");
                for (int i = 0; i < 6 && !game.Show().Contains("fadeInText: YOU Got"); i++)
                {
                    game.Run("click GetRewardPanel.Onclick_Chest");
                    game.Run("wait 1");
                }
                Assert.Contains("fadeInText: YOU Got", game.Show());
                game.Run("click GetRewardPanel.Onclick_FinishOpen");
                game.Until(() => Client.playerChest.Count == left);
            }
        }
    }

    /// <summary>
    /// Writes or replaces the card row by id. The defaults give an owned level-1 card with no
    /// pieces that is not marked new.
    /// </summary>
    static void AddCard(PlayerData document, int id, bool isNew = false, int level = 1, int pieces = 0)
    {
        document.playerCard[id] = new CardDBEntity()
        {
            CardID = id,
            CardLevel = level,
            CardPiece = pieces,
            IsNew = isNew,
            PlayerKey = document.loginData.PlayerKey,
        };
    }

    // The active components of that class that pass the test (the host's click finds only the first).
    static T Shown<T>(Func<T, bool> which) where T : UnityEngine.Component
    {
        // First throws when no active object has a component that passes, which fails the calling
        // test.
        return UnityEngine.StandIn.SceneObjects().Where(go => go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<T>()).First(which);
    }

    /// <summary>
    /// A fresh pointer event on the current event system; the card handlers below are called
    /// directly with it instead of through a host command.
    /// </summary>
    static UnityEngine.EventSystems.PointerEventData Pointer()
    {
        return new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
    }

    static bool AnyCardSlot(int cardId)
    {
        // This runs the same search as CardSlot but returns false instead of throwing, so a page
        // loop can test whether to turn again. Slots without a controller are skipped.
        return UnityEngine.StandIn.SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<CreatePrefabWhilePressAndMove>())
            .Any(c => c.myController != null && c.myController.cardExcel.id == cardId);
    }

    static CreatePrefabWhilePressAndMove CardSlot(int cardId)
    {
        return Shown<CreatePrefabWhilePressAndMove>(c => c.myController != null && c.myController.cardExcel.id == cardId);
    }

    // A card of the card page dragged with the mouse into the deck being edited (the stand-in's panels share one place,
    // the middle of the screen).
    static void DragIntoDeck(GameRun game, int cardId)
    {
        var middle = new UnityEngine.Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
        // The press starts 300 pixels up and right of the middle, and then the mouse moves to the
        // middle. Two frames after each step let the drag code see each position before the button
        // goes down and up over the deck.
        UnityEngine.StandIn.SetMousePosition(middle + new UnityEngine.Vector3(300, 300, 0));
        CardSlot(cardId).OnPointerDown(Pointer());
        game.Run("frames 2");
        UnityEngine.StandIn.SetMousePosition(middle);
        game.Run("frames 2");
        UnityEngine.StandIn.SetMouseButton(0, true);
        game.Run("frames 2");
        UnityEngine.StandIn.SetMouseButton(0, false);
        game.Run("frames 2");
    }

    /// <summary>
    /// Card ids in the deck's stored order, so asserts compare order as well as content.
    /// </summary>
    static int[] Cards(DeckDBEntity deck)
    {
        return deck.GetCardsList().Select(c => c.CardId).ToArray();
    }

    [Fact]
    public void DeckIsEditedSavedCopiedAndDeleted()
    {
        // Cards 9 and 1041 are added to the new account's own cards, giving one card to drag in
        // and one character to switch to.
        using (GameRun game = LoggedIn("decker", d => { AddCard(d, 9); AddCard(d, 1041); }))
        {
            game.Run("click NewBottomBar.ChangeMainPanel 1");
            game.UntilShown("NewCardDeckPanel");
            game.Run("click DeckPanelPre.OnClick_Deck");
            DragIntoDeck(game, 9);
            // A double click takes a card out of the deck.
            DraggableObjectDeleteCard laser = Shown<DraggableObjectDeleteCard>(c => c.myController.cardExcel.id == 15);
            // Two presses in a row on card 15 already in the deck.
            laser.OnPointerDown(Pointer());
            laser.OnPointerDown(Pointer());
            game.Run("click NewCardDeckPanel.OnClick_Rename");
            game.Run("type OnclickShowInputField.inputField Racers");
            game.Run("click OnclickShowInputField.FinishEdit");
            game.Run("click NewCardDeckPanel.ChangeCharButton");
            // A press and release on character 1041 on the character page picks it as the deck's
            // character.
            CreatePrefabWhilePressAndMove richmond = CardSlot(1041);
            richmond.OnPointerDown(Pointer());
            richmond.OnPointerUp(Pointer());
            game.Run("click NewCardDeckPanel.ConfirmEdit");
            // This waits until the server holds the new character, then checks the saved list.
            // Card 9 comes first, 15 is gone, and 10, 2, 4, 6, 1, 12 keep their order.
            game.Until(() => Host.Server.GetDocument("decker").playerDeck.Values.First().CharacterCardId == 1041);
            Assert.Equal(new[] { 9, 10, 2, 4, 6, 1, 12 }, Cards(Host.Server.GetDocument("decker").playerDeck.Values.First()));
            Assert.Equal("Racers", Host.Server.GetDocument("decker").playerDeck.Values.First().DeckName);

            // Duplicate saves the deck and goes on with an unsaved copy, which a save keeps.
            game.Run("wait 1");
            game.Run("click DeckPanelPre.OnClick_Deck");
            game.Run("click NewCardDeckPanel.OnClick_DuplicateDeck");
            // The popup's first button confirms; the copy that is then saved must be named after
            // the saved deck with -Copy and keep its cards.
            game.Run("click TwoButtonPopUpPanel.OnClick_ButtonOne");
            game.Run("wait 1");
            game.Run("click NewCardDeckPanel.ConfirmEdit");
            game.Until(() => Host.Server.GetDocument("decker").playerDeck.Count == 2);
            // The copy is the last deck in the server's list. Waiting until the client also holds
            // its key keeps the delete below from running before the client knows the copy.
            DeckDBEntity copy = Host.Server.GetDocument("decker").playerDeck.Values.Last();
            Assert.Equal("Racers-Copy", copy.DeckName);
            Assert.Equal(new[] { 9, 10, 2, 4, 6, 1, 12 }, Cards(copy));
            game.Until(() => Client.playerDeck.ContainsKey(copy.Key));

            game.Run("wait 1");
            // The host's click opens the first deck shown, the original, so deleting it must leave
            // only the copy on the server and on the client.
            game.Run("click DeckPanelPre.OnClick_Deck");
            game.Run("click NewCardDeckPanel.OnClick_DeleteDeck");
            game.Run("click TwoButtonPopUpPanel.OnClick_ButtonOne");
            game.Until(() => Host.Server.GetDocument("decker").playerDeck.Count == 1);
            Assert.Equal(new[] { copy.Key }, Host.Server.GetDocument("decker").playerDeck.Keys.ToArray());
            Assert.Equal(new[] { copy.Key }, Client.playerDeck.Keys.ToArray());
        }
    }

    /// <summary>
    /// A press and release with no move between them, which the card slot takes as a tap that opens
    /// the card's info.
    /// </summary>
    static void Tap(CreatePrefabWhilePressAndMove card)
    {
        card.OnPointerDown(Pointer());
        card.OnPointerUp(Pointer());
    }

    [Fact]
    public void NewCardFlagClearsWhenTheCardIsSeen()
    {
        // Card 9 is added marked new, so its slot shows the new badge until the card is opened.
        using (GameRun game = LoggedIn("flagger", d => AddCard(d, 9, isNew: true)))
        {
            game.Run("click NewBottomBar.ChangeMainPanel 1");
            game.UntilShown("NewCardDeckPanel");
            Assert.True(CardSlot(9).newCardPanel.gameObject.activeSelf);
            Tap(CardSlot(9));
            game.UntilShown("CardInfoPanel");
            // The flag must clear on the server, then on the client, and the slot's badge must be
            // hidden.
            game.Until(() => !Host.Server.GetDocument("flagger").playerCard[9].IsNew);
            game.Until(() => !Client.playerCard[9].IsNew);
            Assert.False(CardSlot(9).newCardPanel.gameObject.activeSelf);
        }
    }

    // The deck screen shows each card's level.
    [Fact]
    public void DeckScreenShowsEachCardsLevel()
    {
        // Only card 1 is raised to level 2 and card 2 stays at level 1, so each slot's label must
        // come from its own card.
        using (GameRun game = LoggedIn("levels", d => d.playerCard[1].CardLevel = 2))
        {
            game.Run("click NewBottomBar.ChangeMainPanel 1");
            game.UntilShown("NewCardDeckPanel");
            Assert.Equal("Lv. 2", CardSlot(1).cardLvText.text);
            Assert.Equal("Lv. 1", CardSlot(2).cardLvText.text);
        }
    }

    // Banana Peel (normal, level 1) goes to level 2 for 2 pieces and 5 money.
    [Fact]
    public void CardAndCharacterInfoOpenAndACardLevelsUp()
    {
        // Card 1 holds 3 pieces against the 2 its next level needs, character 1051 holds exactly
        // 2, and 100 money covers the level's 5.
        using (GameRun game = LoggedIn("leveler", d => { d.playerCard[1].CardPiece = 3; d.playerCard[1051].CardPiece = 2; d.playerDBEntity.AccountMoney = 100; }))
        {
            game.Run("click NewBottomBar.ChangeMainPanel 1");
            game.UntilShown("NewCardDeckPanel");
            // The wonders' tab: Missile Base's effect at its first level, then at its second.
            game.Run("click NewCardDeckPanel.ShowWonderPage 0");
            Assert.Contains("wonderInfo: Fires a missile for 800 damage", game.Show());
            game.Run("click WonderInAllPanel.OnClick_LevelBtn 2");
            Assert.Contains("wonderInfo: Fires a missile for 1200 damage", game.Show());

            game.Run("click NewCardDeckPanel.ShowCharPage 0");
            Tap(CardSlot(1051));
            game.UntilShown("CharCardInfoPanel");
            // The character's rows, with what its next level adds.
            game.Run("wait 1");
            string character = game.Show();
            Assert.Contains("charName: Little Lemon", character);
            Assert.Contains("pieceText: 2/2", character);
            // The message is the whole screen, so a failure shows what was displayed.
            Assert.True(character.Contains("LevelUpAttributeValueText: +"), character);
            game.Run("click CharCardInfoPanel.ClosePanel");

            game.Run("click NewCardDeckPanel.ShowCardPage 0");
            Tap(CardSlot(1));
            game.UntilShown("CardInfoPanel");
            Assert.Contains("pieceText: 3/2", game.Show());
            game.Run("click CardInfoPanel.LevelUp");
            game.UntilShown("CardLevelUpPanel");
            CardDBEntity card = Host.Server.GetDocument("leveler").playerCard[1];
            // After the level-up, card 1 is at level 2 with 3 - 2 = 1 piece left, 100 - 5 = 95
            // money remains, and the client holds the same level.
            Assert.Equal(2, card.CardLevel);
            Assert.Equal(1, card.CardPiece);
            Assert.Equal(95, Host.Server.GetDocument("leveler").playerDBEntity.AccountMoney);
            Assert.Equal(2, Client.playerCard[1].CardLevel);
            game.Run("click CardLevelUpPanel.Onclick_Finish");
            game.Run("wait 1");
            string shown = game.Show();
            Assert.DoesNotContain("[CardLevelUpPanel]", shown);
            // Level 3 needs 4 pieces, so the panel now shows 1/4.
            Assert.Contains("pieceText: 1/4", shown);
            Assert.Contains("moneyText: 95", shown);
        }
    }

    // Without the pieces or the money of the next level the code refuses: nothing is sent, nothing changes.
    [Theory]
    [InlineData(1, 100)]
    [InlineData(3, 4)]
    public void CardLevelUpIsRefusedWithoutPiecesOrMoney(int pieces, int money)
    {
        // The first row has 1 piece against 2 with plenty of money. The second has enough pieces
        // but 4 money against the 5 needed.
        using (GameRun game = LoggedIn("poor", d => { d.playerCard[1].CardPiece = pieces; d.playerDBEntity.AccountMoney = money; }))
        {
            game.Run("click NewBottomBar.ChangeMainPanel 1");
            game.UntilShown("NewCardDeckPanel");
            Tap(CardSlot(1));
            game.UntilShown("CardInfoPanel");
            // The button is already disabled, and the click below is still sent, so the refusal is
            // checked beyond the button itself.
            Assert.False(Shown<CardInfoPanel>(p => true).cardLevelUpBtn.interactable);
            game.Run("click CardInfoPanel.LevelUp");
            game.Run("wait 1");
            Assert.DoesNotContain("[CardLevelUpPanel]", game.Show());
            CardDBEntity card = Host.Server.GetDocument("poor").playerCard[1];
            Assert.Equal(1, card.CardLevel);
            Assert.Equal(pieces, card.CardPiece);
            Assert.Equal(money, Host.Server.GetDocument("poor").playerDBEntity.AccountMoney);
        }
    }

    // What the game logs while the command runs (the code's refusals are logged).
    static string Logged(GameRun game, string command)
    {
        // Console output goes to a string writer for the command and one second after it. The old
        // writer is restored in finally, even if the command throws.
        System.IO.TextWriter console = Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        Console.SetOut(log);
        try
        {
            game.Run(command);
            game.Run("wait 1");
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    // A shared deck's text opens as a new deck in the editor; saving it makes the copy.
    [Fact]
    public void SharedDeckTextMakesACopy()
    {
        using (GameRun game = LoggedIn("sharer"))
        {
            game.Run("click NewBottomBar.ChangeMainPanel 1");
            game.UntilShown("NewCardDeckPanel");
            game.Run("click DeckPanelPre.OnClick_Deck");
            // The share count taken first picks out this share even when others were recorded
            // earlier.
            int shared = NativeShare.Shared.Count;
            game.Run("click NewCardDeckPanel.OnClick_ShareDeck");
            game.Run("click TwoButtonPopUpPanel.OnClick_ButtonOne");
            string text = NativeShare.Shared[shared].Text;
            // The text gives the character after c= and the cards after d=, separated by dots, in
            // the deck's stored order.
            Assert.Equal("dorvimex://deck?c=1051&d=10.2.4.6.1.12.15", text);

            // Leaving the editor first lets the shared text open as a new deck. Saving it must add
            // a second deck with the same character and the same card order.
            game.Run("click NewCardDeckPanel.CancelEdit");
            game.Run("click NewCardDeckPanel.CreateDeckFromCopy " + text);
            game.Run("click NewCardDeckPanel.ConfirmEdit");
            game.Until(() => Host.Server.GetDocument("sharer").playerDeck.Count == 2);
            DeckDBEntity copy = Host.Server.GetDocument("sharer").playerDeck.Values.Last();
            Assert.Equal(1051, copy.CharacterCardId);
            Assert.Equal(new[] { 10, 2, 4, 6, 1, 12, 15 }, Cards(copy));
        }
    }

    // CardRarity allows one of each card and four epic cards in a deck; ModifyDeckGOP refuses more, before sending.
    [Theory]
    [InlineData("1.1.2.4.6.10.12", "ExceedSingleCardInDeckError")]
    [InlineData("16.17.18.19.31.1.2", "ExceedRarityCardInDeckError")]
    public void DeckBreakingARuleIsRefused(string cards, string refusal)
    {
        // Cards 16 to 19 and 31 are added, so the second row uses only owned cards and can fail on
        // rarity alone.
        using (GameRun game = LoggedIn("breaker", d => { foreach (int id in new[] { 16, 17, 18, 19, 31 }) AddCard(d, id); }))
        {
            game.Run("click NewBottomBar.ChangeMainPanel 1");
            game.UntilShown("NewCardDeckPanel");
            // The first row holds card 1 twice. The second holds 16 to 19 and 31, while DeckRules
            // accepts 16 to 19 with ordinary cards.
            game.Run("click NewCardDeckPanel.CreateDeckFromCopy dorvimex://deck?c=1051&d=" + cards);
            string log = Logged(game, "click NewCardDeckPanel.ConfirmEdit");
            Assert.Contains(refusal, log);
            // No ModifyDeckRequest in the log shows nothing was sent. Server and client still hold
            // one deck, and no deck waits for verification.
            Assert.DoesNotContain("ModifyDeckRequest", log);
            Assert.Single(Host.Server.GetDocument("breaker").playerDeck);
            Assert.Single(Client.playerDeck);
            Assert.Empty(ClientDataController.Instance.fromServerData.notVerifyDeck);
        }
    }

    static bool Locked(string name)
    {
        // Finds the unlock entry by its shown name and reports whether its lock overlay is active;
        // it throws if no active entry has that name.
        return Shown<CardInUnlockCardPanelPrefab>(c => c.nameText.text == name).lockObject.activeSelf;
    }

    // A new player is in arena 1 (ELO 0): its cards, characters and wonders are open, arena 2's are locked.
    [Fact]
    public void ArenaInfoShowsEachArenaWithWhatItUnlocks()
    {
        using (GameRun game = LoggedIn("visitor"))
        {
            game.Run("click MainPanel.OnClick_ArenaInfo");
            game.UntilShown("ArenaInfoPanel");
            string shown = game.Show();
            Assert.Contains("arenaLV_text: Training Grounds", shown);
            Assert.Contains("nameText: Stop Sign", shown);
            Assert.Contains("nameText: Richmond", shown);
            Assert.Contains("nameText: Missile Base", shown);
            Assert.False(Locked("Richmond"));

            game.Run("click ArenaInfoPanel.OnClick_RightButton");
            game.Run("wait 1");
            shown = game.Show();
            Assert.Contains("arenaLV_text: Harbor Town", shown);
            Assert.Contains("ELO_Text: 400+", shown);
            // Arena 2's page no longer lists Richmond, which arena 1 already showed open, and Aya
            // is shown locked.
            Assert.DoesNotContain("nameText: Richmond", shown);
            Assert.True(Locked("Aya"));
            game.Run("click ArenaInfoPanel.OnClick_BackButton");
            game.UntilShown("MainPanel");
        }
    }

    // A battle's FinishBattleEvent (with the ELO the server's document was raised to) reaches the client as the
    // network client hands events over, and the result popup's buttons then ask for the alert.
    [Theory]
    [InlineData(350, 420, true)]
    [InlineData(100, 390, false)]
    public void ArenaLevelUpAlertShowsWhenABattleRaisesTheEloIntoANewArena(int before, int after, bool alert)
    {
        using (GameRun game = LoggedIn("climber"))
        {
            // The first row goes from 350 to 420 and crosses 400, where arena 2 starts, so the
            // alert shows. The second goes from 100 to 390 and stays in arena 1, so the callback
            // runs at once instead.
            Dictionary<string, PlayerELOChange> elo = new Dictionary<string, PlayerELOChange>
            {
                { "climber", new PlayerELOChange() { playerId = "climber", originElo = before, afterElo = after, eloChange = after - before, battleResult = EBattleResult.Win } },
            };
            // The event goes straight into the connection controller's callback with the first
            // deck's key, and the client's ELO must follow.
            ConnectionController.Instance.EventCallBack(new FinishBattleEvent(GameOPResultCode.Success, elo, EAfterBattleChestStatus.None, Client.playerDeck.Keys.First()));
            game.Until(() => Client.playerDBEntity.ELO == after);

            bool afterAlert = false;
            // The callback records when the popup goes on. With the alert it must wait until the
            // info panel's back button is pressed.
            Shown<BattleResultPopup>(p => true).ShowArenaLevelUpAlert(() => afterAlert = true);
            game.Run("wait 1");
            Assert.Equal(alert, game.Show().Contains("[ArenaLevelUpAlertPanel]"));
            Assert.Equal(!alert, afterAlert);
            if (alert)
            {
                game.Run("click ArenaLevelUpAlertPanel.OnClick_ShowArenaLevelUpInfoPanel");
                game.UntilShown("ArenaLevelUpInfoPanel");
                // The map moves on to arena 2, whose unlocks then play (they may be skipped).
                game.Until(() => Shown<ArenaLevelUpInfoPanel>(p => true).skipButton.activeSelf);
                Assert.Contains("arenaLV_text: Harbor Town", game.Show());
                game.Run("click ArenaLevelUpInfoPanel.OnClick_SkipButton");
                Assert.False(Locked("Aya"));
                game.Run("click ArenaLevelUpInfoPanel.OnClick_BackButton");
                Assert.True(afterAlert);
                Assert.DoesNotContain("[ArenaLevelUpInfoPanel]", game.Show());
            }
        }
    }

    // A wooden chest counting down for 10 minutes more, another one waiting, one diamond (the waiting one costs 2).
    // Opening the counting one or paying the waiting one is refused by the code's checks, before anything is sent.
    [Theory]
    [InlineData("SendOpenChestRequest 902", "ChestCountDownNotFinishError")]
    [InlineData("SendOpenChestByDiamondRequest 901", "NotEnoughDiamondError")]
    public void ChestOpenedTooEarlyOrWithTooFewDiamondsIsRefused(string request, string refusal)
    {
        using (GameRun game = LoggedIn("early", d =>
        {
            AddChest(d, 901, "wooden", EChestActiveStatus.Cycle_Idle);
            AddChest(d, 902, "wooden", EChestActiveStatus.Cycle_Countdown);
            d.playerChest[902].ChestStartTime = Dorvimex.Core.TimeControl.GetNowTime().AddMinutes(-5);
            d.playerDBEntity.AccountDiamond = 1;
        }))
        {
            game.Run("click MainPanel.Onclick_ChestButton");
            game.UntilShown("MainChestPanel");
            game.Run("click ChestScript.Onclick_Me");
            game.UntilShown("ChestInfoPanel");
            Assert.Contains("requireResText: 2", game.Show());
            // One diamond is short of the price of 2, so the button is disabled. The requests
            // below are sent straight through ConnectionController, so they reach the code's own
            // checks.
            Assert.False(Shown<ChestInfoPanel>(p => true).OperateButton.interactable);
            game.Run("click ChestInfoPanel.OperateButton");

            string log = Logged(game, "click ConnectionController." + request);
            Assert.Contains(refusal, log);
            Assert.DoesNotContain("[GetRewardPanel]", game.Show());
            PlayerData server = Host.Server.GetDocument("early");
            // Both chests keep their status on the server and the one diamond is untouched.
            Assert.Equal(EChestActiveStatus.Cycle_Idle, server.playerChest[901].ActiveStatus);
            Assert.Equal(EChestActiveStatus.Cycle_Countdown, server.playerChest[902].ActiveStatus);
            Assert.Equal(1, server.playerDBEntity.AccountDiamond);
        }
    }

    /// <summary>
    /// A document for the rule tests: the player key "rules" on both the login data and the player
    /// row, account level 1, and the given money and diamonds.
    /// </summary>
    static PlayerData Document(int money = 0, int diamonds = 0)
    {
        PlayerData document = new PlayerData();
        document.loginData.PlayerKey = "rules";
        document.playerDBEntity.PlayerKey = "rules";
        document.playerDBEntity.AccountLevel = 1;
        document.playerDBEntity.AccountMoney = money;
        document.playerDBEntity.AccountDiamond = diamonds;
        return document;
    }

    static void AddChest(PlayerData document, int key, string type, int countingForMinutes)
    {
        // A negative count makes a waiting chest whose start time is now. Zero or more makes a
        // counting chest started that many minutes ago; for example, 14 gives Cycle_Countdown
        // started 14 minutes back.
        AddChest(document, key, type, countingForMinutes < 0 ? EChestActiveStatus.Cycle_Idle : EChestActiveStatus.Cycle_Countdown);
        document.playerChest[key].ChestStartTime = Dorvimex.Core.TimeControl.GetNowTime().AddMinutes(-Math.Max(0, countingForMinutes));
    }

    // ChestMain times (wooden 15 min, silver 1 h); a diamond buys ONE_DIAMOND_FOR_MINUTE (10) minutes, rounded up.
    // countingFor: minutes the chest has counted down, -1 = waiting; other: minutes another chest has counted (-1: none).
    [Theory]
    [InlineData("open", "wooden", 14, -1, 0, "ChestCountDownNotFinishError", 0)]
    [InlineData("open", "wooden", 15, -1, 0, "Success", 0)]
    [InlineData("open", "wooden", -1, -1, 0, "ChestNotOpenningError", 0)]
    [InlineData("count", "wooden", -1, 5, 0, "OtherChestIsCountingDown", 0)]
    [InlineData("count", "wooden", -1, 15, 0, "Success", 0)]
    [InlineData("count", "wooden", 1, -1, 0, "ChestAlreadyActiveError", 0)]
    [InlineData("diamonds", "wooden", -1, -1, 2, "Success", 2)]
    [InlineData("diamonds", "wooden", -1, -1, 1, "NotEnoughDiamondError", 2)]
    [InlineData("diamonds", "wooden", 5, -1, 1, "Success", 1)]
    [InlineData("diamonds", "silver", 1, -1, 9, "Success", 6)]
    [InlineData("diamonds", "wooden", 15, -1, 9, "ChestCountDownFinishError", 0)]
    public void ChestTimingAndDiamondPrice(string action, string type, int countingFor, int other, int diamonds, string expected, int price)
    {
        using (GameRun game = new GameRun())
        {
            // Only the operation's execute is exercised, on a document kept in memory; the
            // server's accounts are not touched.
            game.UntilShown("LoginPanelNew");
            PlayerData document = Document(diamonds: diamonds);
            AddChest(document, 1, type, countingFor);
            if (other >= 0)
            {
                AddChest(document, 2, "wooden", other);
            }
            // Price traces: a waiting wooden chest has 15 minutes left, so ceil(15/10) = 2. One
            // counted for 5 minutes has 10 left, so 1. A silver chest counted for 1 minute has 59
            // left, so ceil(59/10) = 6. A wooden chest at 15 minutes is done and is refused.
            Dorvimex.Game.GameOP.GameOPBase gop = action == "open" ? new Dorvimex.Game.GameOP.OpenChestGOP(1)
                : action == "count" ? (Dorvimex.Game.GameOP.GameOPBase)new Dorvimex.Game.GameOP.StartCountDownGOP(1)
                : new Dorvimex.Game.GameOP.OpenChestByDiamondGOP(1);
            Assert.Equal(expected, gop.execute(document).ToString());
            if (expected == "Success")
            {
                EChestActiveStatus status = action == "count" ? EChestActiveStatus.Cycle_Countdown : EChestActiveStatus.IsOpening;
                Assert.Equal(status, document.playerChest[1].ActiveStatus);
            }
            // Diamonds fall by the price only on Success; after a refusal the document keeps its
            // count.
            Assert.Equal(diamonds - (expected == "Success" ? price : 0), document.playerDBEntity.AccountDiamond);
            // requireDiamond is set even when the buy is refused for too few diamonds, but not
            // when the countdown is already over.
            if (action == "diamonds" && expected != "ChestCountDownFinishError")
            {
                Assert.Equal(price, ((Dorvimex.Game.GameOP.OpenChestByDiamondGOP)gop).requireDiamond);
            }
        }
    }

    // CardLevelUp: pieces and money of the next level by rarity (normal 2 / 5, rare 2 / 50, character 2 / 1000),
    // and the experience it gives (4); level 10 is the last.
    [Theory]
    [InlineData(1, 1, 2, 5, "Success")]
    [InlineData(1, 1, 1, 5, "NotEnoughCardPieceError")]
    [InlineData(1, 1, 2, 4, "NotEnoughMoneyError")]
    [InlineData(5, 1, 2, 49, "NotEnoughMoneyError")]
    [InlineData(5, 1, 2, 50, "Success")]
    [InlineData(1051, 1, 2, 1000, "Success")]
    [InlineData(1, 10, 900, 99999, "CardLevelMaxError")]
    public void CardLevelUpCost(int cardId, int level, int pieces, int money, string expected)
    {
        using (GameRun game = new GameRun())
        {
            game.UntilShown("LoginPanelNew");
            PlayerData document = Document(money: money);
            AddCard(document, cardId, level: level, pieces: pieces);
            // Example: card 5 at level 1 needs 50 money, so 49 is refused and 50 succeeds. Each
            // Success row holds exactly the cost, so pieces and money both end at 0.
            Dorvimex.Game.GameOP.LevelUpCardGOP gop = new Dorvimex.Game.GameOP.LevelUpCardGOP(cardId);
            Assert.Equal(expected, gop.execute(document).ToString());
            bool done = expected == "Success";
            Assert.Equal(done ? level + 1 : level, document.playerCard[cardId].CardLevel);
            Assert.Equal(done ? 0 : pieces, document.playerCard[cardId].CardPiece);
            Assert.Equal(done ? 0 : money, document.playerDBEntity.AccountMoney);
            if (done)
            {
                Assert.Equal(4, gop.levelUpExcel.acquireExp);
            }
        }
    }

    // ModifyDeckGOP on a document owning cards 1-19, 21, 2003 (legendary) and characters 1041, 1051: the card and
    // rarity limits of CardRarity, owned cards only, a character as the character, at most MAX_DECK (5) decks.
    [Theory]
    [InlineData(1051, "1.2.3.4.5.21.2003", 1, "Success")]
    [InlineData(1051, "16.17.18.19.1.2.3", 1, "Success")]
    [InlineData(1051, "1.2.3.4.5.6.7.20", 1, "IDontHaveThatCardError")]
    [InlineData(1041, "1.2.3.4.5.6.7.7", 1, "ExceedSingleCardInDeckError")]
    [InlineData(1, "1.2.3.4.5.6.7", 1, "CharacterCardNotRightError")]
    [InlineData(1051, "1.2.3.4.5.6.7", 5, "TooManyDeckError")]
    [InlineData(1051, "1.2.3.4.5.6.7", 4, "Success")]
    public void DeckRules(int character, string cards, int decksHeld, string expected)
    {
        using (GameRun game = new GameRun())
        {
            game.UntilShown("LoginPanelNew");
            PlayerData document = Document();
            // The owned set leaves card 20 as the only unowned id in the rows.
            foreach (int id in Enumerable.Range(1, 19).Concat(new[] { 21, 2003, 1041, 1051 }))
            {
                AddCard(document, id);
            }
            for (int key = 1; key <= decksHeld; key++)
            {
                // Held decks use keys 1 and up, and the new deck's key -1 matches none of them, so
                // it counts as an added deck. With 4 held it is accepted, with 5 it gives
                // TooManyDeckError.
                document.playerDeck[key] = new DeckDBEntity() { Key = key, CharacterCardId = 1051 };
            }
            DeckDBEntity deck = new DeckDBEntity() { Key = -1, CharacterCardId = character };
            deck.StoreCardList(cards.Split('.').Select(int.Parse).ToList());
            // Only check runs, not execute, so the document is left as built and just the
            // verdict's name is compared.
            Assert.Equal(expected, new Dorvimex.Game.GameOP.ModifyDeckGOP(deck).check(document).ToString());
        }
    }
}
