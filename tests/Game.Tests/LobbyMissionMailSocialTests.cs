// The lobby's missions, mail, friends and union, profile and options: each job as a user does it through the host,
// then the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using Xunit;

/// <summary>
/// Tests that use a GameRun check two copies of the data: Mine, the client's copy, and Server, the
/// host's stored document for an account. A step often shows on one side before the other, so Until
/// waits for a condition on the side that matters. The rule theories further down do not use a
/// GameRun: they load the tables and run game operations directly on a PlayerData built in memory.
/// </summary>
public class LobbyMissionMailSocialTests
{
    // ---- helpers ----

    static PlayerData Mine { get { return ClientDataController.Instance.fromServerData.playerData; } }

    /// <summary>
    /// Reads the host's stored document, so an assertion on it checks what the server saved, not
    /// what the client shows.
    /// </summary>
    static PlayerData Server(string account) { return Host.Server.GetDocument(account); }

    /// <summary>
    /// Every account uses the same password. Waiting for MainPanel means the next step starts only
    /// once the lobby's main panel is shown.
    /// </summary>
    static void LogIn(GameRun game, string account)
    {
        game.Login(account, "secret");
        game.UntilShown("MainPanel");
    }

    // Logs out (the bottom bar's button) and in as another account, in the same run.
    static void SwitchTo(GameRun game, string account)
    {
        // After this, Mine reads the new account's data. SwitchTo to the same account is also how
        // a test makes the client load a document the server has just edited.
        game.Run("click NewBottomBar.OnClick_LogOut");
        LogIn(game, account);
    }

    /// <summary>
    /// Looks a mission up by its table id, not by its Key. It returns null when the player holds no
    /// such mission, and the tests use that to see that a completed or renewed mission is gone.
    /// </summary>
    static PlayerMissionDBEntity Mission(PlayerData data, EMissionType type, int missionId)
    {
        return data.missionController.GetMissionsByType(type).Values.FirstOrDefault(m => m.mission_id == missionId);
    }

    // The quest panel, showing its first daily normal mission.
    static void OpenDailyNormal(GameRun game)
    {
        game.Run("click MainPanel.Onclick_QuestButton");
        game.UntilShown("MainQuestPanel");
        // The daily normal tab is chosen only after the quest panel is shown, so later clicks on
        // DailyNormalPanel reach that tab.
        game.Run("click DailyNormalButton.button");
    }

    // A new account's first daily free gift: three missile pieces (card 2), shown on the reward panel.
    static void TakeDailyFreeGift(GameRun game)
    {
        game.Run("click MainPanel.Onclick_QuestButton");
        game.UntilShown("MainQuestPanel");
        game.Run("click DailyFreeButton.button");
        game.Run("frames 2");
        game.Run("click DailyGiftItem.OnClick");
        game.UntilShown("GetRewardPanel");
        // The reward panel is closed in two clicks, skip and then finish, as the other reward
        // flows here also do.
        game.Run("click GetRewardPanel.OnClick_Skip");
        game.Run("click GetRewardPanel.Onclick_FinishOpen");
        // The wait is for card 2 on the client to reach exactly 3 pieces. It assumes an account
        // that held none before the gift, or the wait would not end.
        game.Until(() => Mine.playerCard[2].CardPiece == 3);
        game.Run("click MainQuestPanel.Onclick_HidePanel");
    }

    // ---- missions ----

    [Fact]
    public void ABattleCountsTowardsMissionsThenTheNormalAndChestMissionsAreCompleted()
    {
        using (var game = new GameRun())
        {
            game.LoginAfterTutorial("alice", "secret");
            // The online battle against the AI from the lobby, conceded: the server's battle logic counts it.
            game.Run("click MainPanel.Onclick_Battle");
            game.UntilShown("NewMatchMakingPanel");
            game.Run("click NewDeckPanelInMatchPre.OnClick_Select");
            game.UntilShown("DeckPreviewPopup");
            game.Run("click DeckPreviewPopup.OnClick_StartBattle");
            // Waits until the online battle controller is current and the shown panels include the
            // hand panel's name text. Only then is the concede sent, so it lands in a running
            // battle.
            game.Until(() => ClientBattleControllerBase.Instance is ClientConnectBattleController && game.Show().Contains("[HandPanel]\n  nameText"));
            game.Run("click BattleInputPanel1.OnClick_Concede");
            game.UntilShown("BattleResultPopup");
            game.Run("click BattleResultPopup.OnClick_BackToMenu");
            // Checks mission 101 on both the server and the client. The server's battle logic
            // counts the battle, and the client must also hold the new progress before the reward
            // can be collected.
            game.Until(() => Mission(Server("alice"), EMissionType.DailyNormal, 101).progress == 1 && Mission(Mine, EMissionType.DailyNormal, 101).progress == 1);
            game.UntilShown("NewMatchMakingPanel");
            game.Run("click NewMatchMakingPanel.Onclick_BackToMain");

            OpenDailyNormal(game);
            Assert.Contains("titleText: Warm-up", game.Show());
            game.Run("click DailyNormalPanel.collectRewardButton");
            // Completing a mission removes it, so the wait is for it to be gone. It gives 50 money
            // and 2 mission points.
            game.Until(() => Mission(Mine, EMissionType.DailyNormal, 101) == null);
            Assert.Equal(50, Mine.playerDBEntity.AccountMoney);
            Assert.Equal(2, Mine.playerDBEntity.MissionPoint);
            // The money text is checked with its own wait after the data, because the display may
            // update a moment later.
            game.Until(() => game.Show().Contains("moneyText: 50"));

            // Keeps the chest mission's Key. Collecting it replaces mission 301 with a new entry
            // under another Key, the same on client and server, and spends the 2 mission points
            // down to 0.
            int chestMission = Mission(Mine, EMissionType.MissionChest, 301).Key;
            game.Run("click MissionChestButton.button");
            game.Run("click MissionChestPanel.collectRewardButton");
            game.UntilShown("GetRewardPanel");
            Assert.Equal(0, Mine.playerDBEntity.MissionPoint);
            Assert.NotEqual(chestMission, Mission(Mine, EMissionType.MissionChest, 301).Key);
            Assert.Equal(Mission(Mine, EMissionType.MissionChest, 301).Key, Mission(Server("alice"), EMissionType.MissionChest, 301).Key);
            game.Run("click GetRewardPanel.OnClick_Skip");
            game.Run("click GetRewardPanel.Onclick_FinishOpen");
            // The chest is opened at once, so the server holds no chest and the money rises above
            // the 50 from the normal mission.
            game.Until(() => Server("alice").playerChest.Count == 0 && Mine.playerDBEntity.AccountMoney > 50);
        }
    }

    [Fact]
    public void TheDailyFreeGiftIsTakenAndTheNextWaits()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "alice");
            TakeDailyFreeGift(game);
            Assert.True(Mission(Mine, EMissionType.DailyFree, 201).isFinish);
            // Also checked on the server, which shows the gift was stored there and not only shown
            // on the client.
            Assert.Equal(3, Server("alice").playerCard[2].CardPiece);

            game.Run("click MainPanel.Onclick_QuestButton");
            game.Run("click DailyFreeButton.button");
            game.Run("frames 2");
            // The next gift's countdown reads 4h 0m, or 3h 59m if a minute boundary passes between
            // taking the gift and reopening the tab.
            Assert.Matches("timeCounting: (4h 0m|3h 59m)", game.Show());
        }
    }

    [Fact]
    public void MissionsAreRenewedFreeThenWithDiamondsAndTheNewFlagIsCleared()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "alice");
            // The diamonds are set directly on the server document. The client sees them only
            // after the next login, hence the SwitchTo back to the same account.
            Host.Server.EditDocument("alice", d => d.playerDBEntity.AccountDiamond = 15);
            SwitchTo(game, "alice");
            // A mission not yet seen is unchecked. Opening the panel marks it checked on both the
            // client and the server.
            Assert.False(Mission(Mine, EMissionType.DailyNormal, 101).isCheck);

            OpenDailyNormal(game);
            game.Until(() => Mission(Server("alice"), EMissionType.DailyNormal, 101).isCheck && Mission(Mine, EMissionType.DailyNormal, 101).isCheck);

            game.Run("click DailyNormalPanel.OnClick_ChangeMission");
            game.UntilShown("RenewNormalMissionPanel");
            // The first renewal of the day is free: mission 101 is replaced (by 104 here) and the
            // 15 diamonds stay.
            game.Run("click RenewNormalMissionPanel.renewButton");
            game.Until(() => Mission(Mine, EMissionType.DailyNormal, 104) != null);
            Assert.Null(Mission(Mine, EMissionType.DailyNormal, 101));
            Assert.Equal(15, Mine.playerDBEntity.AccountDiamond);

            game.Run("click DailyNormalButton.button");
            game.Run("click DailyNormalPanel.OnClick_ChangeMission");
            game.Run("click RenewNormalMissionPanel.renewButton");
            game.Until(() => Mission(Mine, EMissionType.DailyNormal, 105) != null);
            // The second renewal costs diamonds: 15 become 5, so it costs 10, on both sides.
            Assert.Equal(5, Mine.playerDBEntity.AccountDiamond);
            Assert.Equal(5, Server("alice").playerDBEntity.AccountDiamond);
            // After two renewals the server holds exactly 103, 104 and 105. Neither replaced
            // mission remains.
            Assert.Equal(new[] { 103, 104, 105 }, Server("alice").missionController.GetMissionsByType(EMissionType.DailyNormal).Values.Select(m => m.mission_id).OrderBy(i => i));
        }
    }

    [Fact]
    public void AnUnfinishedMissionCannotBeCompleted()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "alice");
            OpenDailyNormal(game);
            game.Run("click DailyNormalPanel.collectRewardButton");
            game.Run("wait 0.5");
            // Clicking complete on an unfinished mission leaves it in place. The lines below then
            // send the request directly, without going through the panel.
            Assert.NotNull(Mission(Mine, EMissionType.DailyNormal, 101));

            // Sent anyway, the server refuses it.
            int key = Mission(Mine, EMissionType.DailyNormal, 101).Key;
            GameOPResultCode result = GameOPResultCode.None;
            // The handler is created before the request is sent and records the reply's result.
            // None means no reply has arrived yet, which is what the wait checks.
            new CompleteNormalMissionRequestAndResponseHandler(key, r => result = r.Result);
            DorvimexPhotonClient.Instance.SendRequest(new CompleteNormalMissionRequest(key));
            game.Until(() => result != GameOPResultCode.None);
            Assert.Equal(GameOPResultCode.MissionNotFinishError, result);
            Assert.NotNull(Mission(Server("alice"), EMissionType.DailyNormal, 101));
            // The refusal leaves the mission on the server and the account's money at 0.
            Assert.Equal(0, Server("alice").playerDBEntity.AccountMoney);
        }
    }

    // ---- mail ----

    [Fact]
    public void AMailFromTheAdminIsReadItsRewardsTakenAndItIsDeleted()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "alice");
            // The admin's tool sends a mail with rewards; alice is not logged in then.
            SwitchTo(game, "admin");
            // The mail carries three kinds of reward, 100 coin, 5 diamonds and one chest of type
            // free, and each is checked after alice takes them.
            SendMailData mail = new SendMailData() { title = "Gift", content = "Thanks for playing" };
            mail.receivers.Add("alice");
            mail.rewardToSend.Add(new MailRewardDBEntity() { rewardType = RewardType.coin, rewardAmount = 100 });
            mail.rewardToSend.Add(new MailRewardDBEntity() { rewardType = RewardType.diamond, rewardAmount = 5 });
            mail.rewardToSend.Add(new MailRewardDBEntity() { rewardType = RewardType.chest, chestTypeID = "free", rewardAmount = 1 });
            DorvimexPhotonClient.Instance.SendRequest(new SendMailAdminRequest(mail));
            // Waits on alice's server document, so the mail is stored before she logs back in to
            // read it.
            game.Until(() => Server("alice").playerMail.Count == 1);
            SwitchTo(game, "alice");

            game.Run("click MainPanel.Onclick_MailBox");
            game.UntilShown("MailBoxPanel");
            Assert.Contains("titleText: Gift", game.Show());
            game.Run("click SingleMail.OnClick_ShowMail");
            game.UntilShown("MailInfoPanel");
            Assert.Contains("contentText: Thanks for playing", game.Show());
            // Opening the mail marks it read on the server with no further click.
            game.Until(() => Server("alice").playerMail.Values.Single().isMailRead);

            game.Run("click MailInfoPanel.getRewardButton");
            game.Until(() => Server("alice").playerMail.Values.Single().isRewardReceived);
            game.Run("wait 1");
            Assert.Equal(100, Mine.playerDBEntity.AccountMoney);
            Assert.Equal(5, Mine.playerDBEntity.AccountDiamond);
            Assert.Single(Mine.playerChest);
            // After the one-second wait, the client holds the rewards. The chest's key matches the
            // server's, so both sides refer to the same chest.
            Assert.Equal(Mine.playerChest.Keys, Server("alice").playerChest.Keys);
            game.Until(() => game.Show().Contains("moneyText: 100"));

            game.Run("click MailInfoPanel.OnClick_Close");
            game.Run("click SingleMail.OnClick_DeleteMail");
            // Deleting the mail clears it on both sides, and the list no longer shows its title.
            game.Until(() => Server("alice").playerMail.Count == 0 && Mine.playerMail.Count == 0);
            Assert.DoesNotContain("titleText: Gift", game.Show());
        }
    }

    // The test button's mail carries 100 money and 10 pieces of a card: taken from the mail, they reach both sides,
    // once; the reward button tapped again sends nothing.
    [Fact]
    public void TheTestMailsRewardIsTakenOnce()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "tom");
            game.Run("click MainPanel.OnClick_TestPanel");
            game.UntilShown("TestFunctionPopup");
            game.Run("click TestFunctionPopup.OnClick_SendSomeMail");
            game.Until(() => Mine.playerMail.Count == 1);
            game.Run("click TestFunctionPopup.OnClick_Close");
            game.Run("click MainPanel.Onclick_MailBox");
            game.UntilShown("MailBoxPanel");
            game.Run("click SingleMail.OnClick_ShowMail");
            game.UntilShown("MailInfoPanel");
            // The server's card pieces are summed over all cards before the reward, so the 10
            // added pieces can be checked whichever card they go to.
            int pieces = Server("tom").playerCard.Values.Sum(c => c.CardPiece);

            // taken on another device first: the server refuses, and the mail here stays untaken
            Host.Server.EditDocument("tom", d => d.playerMail.Values.Single().isRewardReceived = true);
            game.Run("click MailInfoPanel.getRewardButton");
            game.Run("wait 1");
            Assert.False(Mine.playerMail.Values.Single().isRewardReceived);
            // The flag is reset so that the next click can succeed.
            Host.Server.EditDocument("tom", d => d.playerMail.Values.Single().isRewardReceived = false);

            game.Run("click MailInfoPanel.getRewardButton");
            game.Until(() => Server("tom").playerMail.Values.Single().isRewardReceived);
            game.Run("wait 1");
            // A second click after a success must change nothing. If it counted twice, the totals
            // below would be 200 money and 20 more pieces.
            game.Run("click MailInfoPanel.getRewardButton");
            game.Run("wait 1");
            foreach (PlayerData side in new[] { Mine, Server("tom") })
            {
                Assert.Equal(100, side.playerDBEntity.AccountMoney);
                Assert.Equal(pieces + 10, side.playerCard.Values.Sum(c => c.CardPiece));
            }
        }
    }

    [Fact]
    public void AMailWrittenToTheAdminComesToTheAdminsBox()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "alice");
            game.Run("click NewBottomBar.OnClick_Setting");
            game.Run("click OptionsPanel.OnClick_ContactUs");
            // The type command fills the panel's input field with the rest of the line.
            game.Run("type SendMailToServerPanel.inputField My chest does not open.");
            game.Run("click SendMailToServerPanel.OnClick_Send");
            game.UntilShown("OneButtonPopUpPanel");
            Assert.Contains("Your message was sent.", game.Show());
            game.Run("click OneButtonPopUpPanel.OnClick_Button");

            // Made after the mail was written, the admin's account finds it in its box.
            SwitchTo(game, "admin");
            Assert.Equal("My chest does not open.", Mine.playerMail.Values.Single().Content);
            Assert.Equal("alice", Mine.playerMail.Values.Single().SendPlayer);

            // Logged in, the admin gets a mail written to the admin at once, by the server's mail event.
            game.Run("click NewBottomBar.OnClick_Setting");
            game.Run("click OptionsPanel.OnClick_ContactUs");
            game.Run("type SendMailToServerPanel.inputField A note to myself.");
            game.Run("click SendMailToServerPanel.OnClick_Send");
            // The second mail arrives while the admin is logged in, so the count reaches 2 without
            // a new login.
            game.Until(() => Mine.playerMail.Count == 2);
            game.Run("click OneButtonPopUpPanel.OnClick_Button");
            game.Run("click OptionsPanel.OnClick_Close");
            game.Run("click MainPanel.Onclick_MailBox");
            game.UntilShown("MailBoxPanel");
            string shown = game.Show();
            // The mailbox titles show the sender: one mail from alice and one the admin wrote to
            // itself.
            Assert.Contains("titleText: alice", shown);
            Assert.Contains("titleText: admin", shown);
        }
    }

    // ---- friends and union ----

    [Fact]
    public void AFriendRequestIsAcceptedFromTheOtherAccountThenTheFriendIsDeleted()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "alice");
            SwitchTo(game, "bob");
            // Page 4 of the bottom bar is the social panel, as the wait after it confirms.
            game.Run("click NewBottomBar.ChangeMainPanel 4");
            game.UntilShown("SocialPanel");
            // The name typed is Alice, yet the request reaches the document checked under alice.
            game.Run("type SocialPanel.friendNameInputField Alice");
            game.Run("click SocialPanel.OnClick_AddFriend");
            // Waits until bob's request is in alice's pending list on the server before switching
            // to her.
            game.Until(() => Server("alice").pendingFriend.ContainsKey("bob"));

            SwitchTo(game, "alice");
            game.Run("click NewBottomBar.ChangeMainPanel 4");
            game.UntilShown("SocialPanel");
            Assert.Contains("pendingNameText: bob", game.Show());
            game.Run("click PendingFriendPanel.AcceptRequest");
            game.Until(() => game.Show().Contains("friendNameText: bob"));
            Assert.True(Server("bob").friendStatus.ContainsKey("alice"));
            // Accepting adds alice to bob's friends on the server and empties alice's pending list
            // on the client.
            Assert.Empty(Mine.pendingFriend);

            game.Run("click SingleFriendPanel.OnClick_DeleteFriend");
            game.Until(() => !game.Show().Contains("friendNameText: bob"));
            // Deleting removes the friendship from both accounts' server documents.
            game.Until(() => !Server("alice").friendStatus.ContainsKey("bob"));
            Assert.False(Server("bob").friendStatus.ContainsKey("alice"));
        }
    }

    [Fact]
    public void AUnionIsCreatedJoinedAndItsMembersAskForAndDonateCards()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "alice");
            // The gift gives alice 3 pieces of card 2, which she donates later.
            TakeDailyFreeGift(game);
            game.Run("click NewBottomBar.ChangeMainPanel 4");
            game.Run("click SocialPanel.OnClick_ShowUnionPage");
            game.Run("type SocialPanel.unionNameInputField Knights");
            game.Run("click SocialPanel.OnClick_CreateUnion");
            game.Until(() => game.Show().Contains("unionNameText: Knights"));

            SwitchTo(game, "bob");
            game.Run("click NewBottomBar.ChangeMainPanel 4");
            game.Run("click SocialPanel.OnClick_ShowUnionPage");
            game.Run("type SocialPanel.unionNameInputField Knights");
            game.Run("click SocialPanel.OnClick_JoinUnion");
            // Bob's join request waits as a pending member of the union, which is read from
            // alice's server document.
            game.Until(() => Server("alice").playerUnion.union.pendingMember.Contains("bob"));

            SwitchTo(game, "alice");
            game.Run("click NewBottomBar.ChangeMainPanel 4");
            game.Run("click SocialPanel.OnClick_ShowUnionPage");
            Assert.Contains("pendingNameText: bob", game.Show());
            game.Run("click PendingUnionMemberPanel.AcceptRequest");
            game.Until(() => game.Show().Contains("memberNameText: bob"));

            SwitchTo(game, "bob");
            game.Run("click NewBottomBar.ChangeMainPanel 4");
            game.Run("click SocialPanel.OnClick_ShowUnionPage");
            Assert.Contains("unionNameText: Knights", game.Show());
            game.Run("click SocialPanel.OnClick_AskForCard 2");
            // Bob's request for card 2 starts at 0 of 15 pieces.
            game.Until(() => game.Show().Contains("pieceText: 0/15"));

            SwitchTo(game, "alice");
            game.Run("click NewBottomBar.ChangeMainPanel 4");
            game.Run("click SocialPanel.OnClick_ShowUnionPage");
            game.Run("click CardInDonatePanelPre.Onclick_DonateCard");
            game.Until(() => game.Show().Contains("pieceText: 1/15"));
            Assert.Equal(2, Mine.playerCard[2].CardPiece);
            // One donation moves one piece: alice's 3 become 2, bob's 0 become 1, and the request
            // shows 1/15.
            Assert.Equal(1, Server("bob").playerCard[2].CardPiece);
        }
    }

    // ---- profile and options ----

    [Fact]
    public void TheNamePortraitAndIntroductionAreChanged()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "alice");
            game.Run("click MainPanel.Onclick_Portarit");
            game.UntilShown("PlayerInfoPanel");
            Assert.Contains("portraitNameText: LittleLemon", game.Show());
            game.Run("type PlayerInfoPanel.nameInputField Alicia");
            game.Run("click PlayerInfoPanel.OnClick_ChangeName");
            game.Run("type PlayerInfoPanel.selfIntroductionInputField I like missiles.");
            game.Run("click PlayerInfoPanel.OnClick_ChangeSelfIntroduction");
            game.Run("click PlayerInfoPanel.OnClick_OpenPortraitList");
            // The checks below show that this portrait button picks Salonbus, stored as portrait
            // id 1011.
            game.Run("click ChangePortraitPrefab.portraitButton");
            game.Run("click PlayerInfoPanel.OnClick_ConfirmPortrait");
            game.Until(() => game.Show().Contains("portraitNameText: Salonbus"));

            string shown = game.Show();
            Assert.Contains("playerName: Alicia", shown);
            Assert.Contains("selfIntroductionText: I like missiles.", shown);
            // Each change is also checked on the server document, which holds the name, the
            // introduction and the portrait id.
            PlayerDBEntity player = Server("alice").playerDBEntity;
            Assert.Equal("Alicia", player.AccountName);
            Assert.Equal("I like missiles.", player.SelfIntroduction);
            Assert.Equal(1011, player.PortraitID);
        }
    }

    [Fact]
    public void MusicAndNotificationsSwitchedOffStayOffWhenTheGameIsStartedAgain()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "alice");
            // Logging in schedules notifications, so switching them off has something to clear.
            Assert.NotEmpty(SA.Android.App.AN_NotificationManager.Scheduled);
            game.Run("click NewBottomBar.OnClick_Setting");
            game.Run("click OptionsPanel.OnClick_Music btn_Music");
            game.Run("click OptionsPanel.OnClick_Notification btn_Notification");
            // Switching notifications off unschedules all of them at once.
            Assert.Empty(SA.Android.App.AN_NotificationManager.Scheduled);
            game.Run("click OptionsPanel.OnClick_Close");

            // After the restart the lobby comes back and the switched-off settings are still off,
            // while sound effects, never touched, stay on.
            game.Restart();
            game.UntilShown("MainPanel");
            Assert.Empty(SA.Android.App.AN_NotificationManager.Scheduled);
            Assert.False(FenleLin.AudioManager.Instance.IsAudible(FenleLin.AudioManager.MUSIC));
            game.Run("click NewBottomBar.OnClick_Setting");
            string shown = game.Show();
            Assert.Contains("btn_Music: Off", shown);
            Assert.Contains("btn_Notification: Off", shown);
            Assert.Contains("btn_SoundFx: On", shown);
        }
    }

    [Fact]
    public void BindingFacebookWithoutALoginLeavesTheAccountUnbound()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "alice");
            game.Run("click NewBottomBar.OnClick_Setting");
            game.Run("click OptionsPanel.OnClick_Facebook btn_Facebook");
            game.Run("wait 0.5");
            string shown = game.Show();
            // Binding without a login opens no binding panel and leaves the account's stored login
            // method unchanged.
            Assert.DoesNotContain("[FacebookBindingPanel]", shown);
            Assert.Contains("btn_Facebook: Not connected", shown);
            Assert.NotEqual(LoginType.Facebook, Server("alice").playerDBEntity.LoginMethod);
        }
    }

    // ---- rules ----

    [Theory]
    [InlineData(EMissionRuleType.AttendBattle_Any, "None", 5, 101, 1)]         // capped at the required progress
    [InlineData(EMissionRuleType.UseCard_WithRarity, "rare", 2, 104, 2)]
    [InlineData(EMissionRuleType.UseCard_WithRarity, "epic", 2, 104, 0)]       // another rarity does not count
    [InlineData(EMissionRuleType.UseCard_Any, "None", 4, 104, 0)]              // another rule does not count
    public void MissionProgressCountsOnlyItsRule(EMissionRuleType rule, string param, int amount, int missionId, int progress)
    {
        LoadTables();
        PlayerMissionController missions = new PlayerMissionController(new Dictionary<int, PlayerMissionDBEntity>());
        missions.AddNewMission(new PlayerMissionDBEntity() { Key = 1, mission_id = missionId, mission_type = EMissionType.DailyNormal });
        // Progress added here is only held. The mission stays at 0 until AbsorbAllMissionProgress
        // applies it.
        missions.AddMissionProgress(rule, amount, param);
        Assert.Equal(0, missions.GetMission(1).progress);
        missions.AbsorbAllMissionProgress();
        // For example, 5 battles of AttendBattle_Any give mission 101 a progress of 1, its
        // required amount, not 5. A rule or rarity that is not the mission's own adds nothing.
        Assert.Equal(progress, missions.GetMission(1).progress);
    }

    // The game's tables, as the main scene loads them.
    static void LoadTables()
    {
        // Each test that needs the tables loads them here; the mission ids and their rules come
        // from these tables.
        GameExcelManagerLoader.initialExcelManagers<string>("Assets/Resources/CSVData/");
        GameExcelManagerLoader.initialExcelManagers<int>("Assets/Resources/CSVData/");
    }

    /// <summary>
    /// Builds a player holding one mission of each kind the completion cases need: normal 101 under
    /// Key 1, chest 301 under Key 2, and the daily free gifts 201 and 202 under Keys 3 and 4.
    /// </summary>
    static PlayerData PlayerWithMissions()
    {
        LoadTables();
        PlayerData data = new PlayerData();
        data.playerDBEntity = new PlayerDBEntity() { PlayerKey = "p" };
        data.missionController = new PlayerMissionController(new Dictionary<int, PlayerMissionDBEntity>());
        data.missionController.AddNewMission(new PlayerMissionDBEntity() { Key = 1, mission_id = 101, mission_type = EMissionType.DailyNormal });
        data.missionController.AddNewMission(new PlayerMissionDBEntity() { Key = 2, mission_id = 301, mission_type = EMissionType.MissionChest });
        data.missionController.AddNewMission(new PlayerMissionDBEntity() { Key = 3, mission_id = 201, mission_type = EMissionType.DailyFree });
        data.missionController.AddNewMission(new PlayerMissionDBEntity() { Key = 4, mission_id = 202, mission_type = EMissionType.DailyFree });
        return data;
    }

    /// <summary>
    /// Each case runs one game operation on the in-memory player. A normal mission needs its
    /// progress, a chest mission needs mission points (1 point is refused, 2 succeed), and a daily
    /// free gift must be next in order and its wait must have passed.
    /// </summary>
    [Theory]
    [InlineData("normal", 0, GameOPResultCode.MissionNotFinishError)]
    [InlineData("normal", 1, GameOPResultCode.Success)]
    [InlineData("chest", 1, GameOPResultCode.MissionNotFinishError)]          // mission points, not progress
    [InlineData("chest", 2, GameOPResultCode.Success)]
    [InlineData("secondFree", 0, GameOPResultCode.DailyFreeNotAvailableError)] // the gifts go in order
    [InlineData("freeTooSoon", 0, GameOPResultCode.DailyFreeNotAvailableError)]
    [InlineData("free", 0, GameOPResultCode.Success)]
    public void AMissionIsCompletedOnlyWhenDone(string which, int amount, GameOPResultCode expected)
    {
        PlayerData data = PlayerWithMissions();
        GameOPBase gop;
        switch (which)
        {
            case "normal":
                data.missionController.GetMission(1).progress = amount;
                gop = new FinishNormalMissionWithoutRewardGOP(1);
                break;
            case "chest":
                // Progress is set high so that only the mission points decide the chest case.
                data.missionController.GetMission(2).progress = 10;
                data.playerDBEntity.MissionPoint = amount;
                gop = new FinishPointMissionWithoutRewardGOP(2);
                break;
            case "secondFree":
                // Key 4 holds gift 202, which is refused while 201 comes first.
                gop = new FinishDailyFreeWithoutRewardGOP(4);
                break;
            case "freeTooSoon":
                // An hour since the last gift is too soon, so even the first gift is refused.
                data.playerDBEntity.LatestObtainDailyFreeTime = Dorvimex.Core.TimeControl.GetNowTime().AddHours(-1);
                gop = new FinishDailyFreeWithoutRewardGOP(3);
                break;
            default:
                gop = new FinishDailyFreeWithoutRewardGOP(3);
                break;
        }
        Assert.Equal(expected, gop.execute(data));
        // Success looks different by kind: a completed normal or chest mission is removed, while a
        // daily free gift stays and is marked finished.
        Assert.Equal(expected == GameOPResultCode.Success, which == "free" ? data.missionController.GetMission(3).isFinish : data.missionController.GetMission(which == "chest" ? 2 : 1) == null);
        // Completing the chest spends both mission points, leaving 0.
        if (which == "chest" && expected == GameOPResultCode.Success)
            Assert.Equal(0, data.playerDBEntity.MissionPoint);
    }

    /// <summary>
    /// In these cases a RemainRefreshDailyMissionTime of 0 lets the free renewal through and 1
    /// refuses it. A paid renewal then needs the diamond cost: 5 diamonds fall short, 20 are
    /// enough.
    /// </summary>
    [Theory]
    [InlineData(0, false, 0, GameOPResultCode.Success)]                       // the first renewal of the day is free
    [InlineData(1, false, 20, GameOPResultCode.NoFreeRenewMissionError)]
    [InlineData(1, true, 5, GameOPResultCode.NotEnoughDiamondError)]
    [InlineData(1, true, 20, GameOPResultCode.Success)]
    public void ARenewalIsFreeOnceADayThenCostsDiamonds(int renewedToday, bool withDiamonds, int diamonds, GameOPResultCode expected)
    {
        PlayerData data = PlayerWithMissions();
        data.playerDBEntity.RemainRefreshDailyMissionTime = renewedToday;
        data.playerDBEntity.AccountDiamond = diamonds;
        Assert.Equal(expected, new RenewNormalMissionGOP(1, withDiamonds).execute(data));
        // Diamonds drop by the cost only on a paid success. In the last case 20 drop by the cost;
        // in the third, the 5 are kept.
        int cost = expected == GameOPResultCode.Success && withDiamonds ? RenewNormalMissionGOP.RENEW_MISSION_DIAMOND_COST : 0;
        Assert.Equal(diamonds - cost, data.playerDBEntity.AccountDiamond);
        // Only a successful renewal removes mission Key 1 from the controller.
        Assert.Equal(expected == GameOPResultCode.Success, data.missionController.GetMission(1) == null);
    }

    [Theory]
    [InlineData(false, false, GameOPResultCode.MailHasNoRewardError)]
    [InlineData(true, true, GameOPResultCode.MailRewardAlreadyReceivedError)]
    [InlineData(true, false, GameOPResultCode.Success)]
    public void AMailsRewardsAreTakenOnce(bool hasRewards, bool taken, GameOPResultCode expected)
    {
        PlayerData data = new PlayerData();
        MailDBEntity mail = new MailDBEntity() { Key = 7, isRewardReceived = taken, RewardListInMail = new List<MailRewardDBEntity>() };
        if (hasRewards)
            mail.RewardListInMail.Add(new MailRewardDBEntity() { rewardType = RewardType.diamond, rewardAmount = 1 });
        data.playerMail[7] = mail;
        Assert.Equal(expected, new GetAllRewardFromSingleMailGOP(7).execute(data));
        // A success sets the flag and a refusal leaves it as it was, so the flag ends true only if
        // the reward was already taken or is taken now.
        Assert.Equal(expected == GameOPResultCode.Success || taken, mail.isRewardReceived);
    }

    [Theory]
    [InlineData("bob", true, 0, GameOPResultCode.Success)]
    [InlineData("bob", false, 0, GameOPResultCode.Success)]
    [InlineData("carol", true, 0, GameOPResultCode.CantFindPendingMemberError)]
    [InlineData("bob", true, 1, GameOPResultCode.UnionMemberFullError)]
    public void APendingMemberIsAcceptedOrRefused(string player, bool accept, int maxMember, GameOPResultCode expected)
    {
        PlayerData data = new PlayerData();
        data.playerDBEntity = new PlayerDBEntity() { PlayerKey = "alice" };
        // With MaxMember 1 the union is already full with alice, so accepting bob is refused; with
        // 0, these cases let him in.
        UnionDBEntity union = new UnionDBEntity() { Key = 1, UnionName = "Knights", MaxMember = maxMember };
        union.unionMembers.Add(new UnionMemberDBEntity() { Key = 1, MemberKey = "alice" });
        union.pendingMember.Add("bob");
        data.playerUnion = new UnionData() { union = union };

        Assert.Equal(expected, new DeterminePendingMemberGOP(player, accept).execute(data));
        bool answered = expected == GameOPResultCode.Success;
        // An answer of either kind takes bob off the pending list, and only an accept makes him a
        // member. A refused call (carol, or a full union) leaves bob pending.
        Assert.Equal(!answered, union.pendingMember.Contains("bob"));
        Assert.Equal(answered && accept, data.playerUnion.GetMember("bob") != null);
    }

    [Fact]
    public void ANotificationAddedWhileNotificationsAreOffIsScheduledWhenTheyAreOnAgain()
    {
        using (var game = new GameRun())
        {
            LogIn(game, "alice");
            game.Run("click NewBottomBar.OnClick_Setting");
            game.Run("click OptionsPanel.OnClick_Notification btn_Notification");
            // As a chest's countdown adds its notification (StartCountDownHandle), twice: the second takes the first's place.
            foreach (string chest in new[] { "Silver ", "Wooden " })
            {
                // Unscheduling the chest type before each add is why only the Wooden notification
                // remains after the two adds.
                NotificationManager.Instance.UnscheduleAllByType(NotificationType.ChestUnlocked);
                NotificationManager.Instance.Add(GameDefinitions.Instance.NOTIFICATION_ID_CHESTUNLOCKED, TimeSpan.FromHours(1), chest, string.Empty);
            }
            // Switching notifications back on schedules what was added while they were off.
            game.Run("click OptionsPanel.OnClick_Notification btn_Notification");
            Assert.Contains(SA.Android.App.AN_NotificationManager.Scheduled, r => r.Content.ContentText.StartsWith("Wooden "));
            // Five are scheduled in all, and one of them is the Wooden chest's notification.
            Assert.Equal(5, SA.Android.App.AN_NotificationManager.Scheduled.Count);
        }
    }
}
