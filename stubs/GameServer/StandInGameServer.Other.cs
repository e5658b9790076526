// Stands in for the game's Photon server: the tutorial's cheats, purchases, the test cheats and the sample.
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.GameServer
{
    public partial class StandInGameServer
    {
        void RegisterOtherHandlers()
        {
            On<TutorialCheatRequest>(TutorialCheat);
            OnAnyone<GooglePlayPurchaseGetTokenRequest>(GooglePlayPurchaseGetToken);
            OnAnyone<GooglePlayPurchaseVerifyRequest>(GooglePlayPurchaseVerify);
            OnAnyone<IosPurchaseVerifyRequest>(IosPurchaseVerify);
            On<Test_BattleRequest>(TestBattle);
            On<Test_DayPassRequest>(TestDayPass);
            On<Test_HourPassRequest>(TestHourPass);
            On<Test_RevertToStartRequest>(TestRevertToStart);
            On<Test_SendSomeMailRequest>(TestSendSomeMail);
            OnAnyone<SampleRequest>(Sample);
            OnAnyone<UpdatePayloadRequest>(UpdatePayload);
        }

        // The cheat class of the code (the ones the client's TutorialCheat handler knows) runs its cheat; a chest it
        // makes gets its key and joins the document.
        ResponseBase TutorialCheat(Account account, TutorialCheatRequest request)
        {
            TutorialCheatGOPBase cheat = MakeTutorialCheat(request.cheatCode, request.skipFlag);
            if (cheat == null)
            {
                return new TutorialCheatResponse(GameOPResultCode.ThisFunctionIsNotExist, request.cheatCode, null, false);
            }
            cheat.execute(account.document);
            TutorialCheatResponse response = cheat.GenerateResponse();
            if (response.result.IsGeneralSuccsess() && response.chest != null)
            {
                response.chest.Key = NextKey();
                account.document.playerChest[response.chest.Key] = response.chest;
            }
            return response;
        }

        static TutorialCheatGOPBase MakeTutorialCheat(string cheatCode, bool skipFlag)
        {
            if (cheatCode == Tutorial_FinishBattle_CheatGOP.FLAG_NAME)
                return new Tutorial_FinishBattle_CheatGOP(skipFlag);
            if (cheatCode == Tutorial_FinishEconomic_CheatGOP.FLAG_NAME)
                return new Tutorial_FinishEconomic_CheatGOP();
            if (cheatCode == Tutorial_LevelupCard_Before_CheatGOP.FLAG_NAME)
                return new Tutorial_LevelupCard_Before_CheatGOP();
            if (cheatCode == Tutorial_FinishEconomic_New_CheatGOP.FLAG_NAME)
                return new Tutorial_FinishEconomic_New_CheatGOP();
            if (cheatCode == Tutorial_FinishBattle_2_CheatGOP.FLAG_NAME)
                return new Tutorial_FinishBattle_2_CheatGOP(skipFlag);
            if (cheatCode == Tutorial_FinishBattle_3_CheatGOP.FLAG_NAME)
                return new Tutorial_FinishBattle_3_CheatGOP();
            return null;
        }

        // The test cheats change the document as their client handlers change the client's copy.
        // A battle without play: the mission progress of BattleController.GameOver, the winner's cycle chest and the ELO,
        // as at the end of a battle (no final reward).
        ResponseBase TestBattle(Account account, Test_BattleRequest request)
        {
            PlayerData document = account.document;
            List<EMissionRuleType> rules = new List<EMissionRuleType>() { EMissionRuleType.AttendBattle_Any, EMissionRuleType.AttendBattle_WithType };
            ChestDBEntity chest = null;
            EAfterBattleChestStatus chestStatus = EAfterBattleChestStatus.None;
            if (request.isWin)
            {
                rules.Add(EMissionRuleType.Victory_WithType);
                rules.Add(EMissionRuleType.Victory_Any);
                chestStatus = GiveWinnerChest(account, out chest);
            }
            List<DorvimexTuple<EMissionRuleType, string, int>> missions = rules.ConvertAll(rule => new DorvimexTuple<EMissionRuleType, string, int>() { item1 = rule, item2 = "None", item3 = 1 });
            foreach (DorvimexTuple<EMissionRuleType, string, int> mission in missions)
            {
                document.missionController.AddMissionProgress(mission.item1, mission.item3, mission.item2);
            }
            document.missionController.AbsorbAllMissionProgress();
            document.playerDBEntity.ELO = EloAfterBattle(document.playerDBEntity.ELO, request.isWin ? EBattleResult.Win : EBattleResult.Lose);
            return new Test_BattleResponse(GameOPResultCode.Success, request.isWin, missions, document.playerDBEntity.ELO, null, chest, chestStatus);
        }

        // No rule gives diamonds for a day: none are given; the daily free reward can be taken again.
        ResponseBase TestDayPass(Account account, Test_DayPassRequest request)
        {
            account.document.playerDBEntity.LatestObtainDailyFreeTime = DateTime.MinValue;
            return new Test_DayPassResponse(GameOPResultCode.Success, 0);
        }

        ResponseBase TestHourPass(Account account, Test_HourPassRequest request)
        {
            PlayerData document = account.document;
            TimeSpan deltaTime = new TimeSpan(request.hour, 0, 0) - new TimeSpan(0, 0, 30);
            if (document.playerDBEntity.LatestObtainDailyFreeTime != DateTime.MinValue)
            {
                document.playerDBEntity.LatestObtainDailyFreeTime -= deltaTime;
            }
            foreach (ChestDBEntity chest in document.playerChest.Values)
            {
                if (chest.ActiveStatus == EChestActiveStatus.Cycle_Countdown)
                {
                    chest.ChestStartTime -= deltaTime;
                }
            }
            return new Test_HourPassResponse(request.hour, GameOPResultCode.Success);
        }

        ResponseBase TestRevertToStart(Account account, Test_RevertToStartRequest request)
        {
            PlayerData document = account.document;
            document.playerCard.Clear();
            document.playerChest.Clear();
            if (request.revertType == 0)
            {
                document.playerDeck.Clear();
                new NewPlayerDataGOP_Starting().execute(document);
            }
            else if (request.revertType == 1)
            {
                new NewPlayerDataGOP_Standard().execute(document);
            }
            return new Test_RevertToStartResponse(GameOPResultCode.Success, request.revertType, document.playerDeck);
        }

        // A mail to the player from the game's admin, with money and pieces of a card of the player's arena to take.
        ResponseBase TestSendSomeMail(Account account, Test_SendSomeMailRequest request)
        {
            MailDBEntity mail = new MailDBEntity()
            {
                Key = NextKey(),
                SendPlayer = AdminKey,
                ReceivePlayer = account.key,
                SendTime = DateTime.Now,
                Title = "Test",
                Content = "Test mail",
                RewardListInMail = new List<MailRewardDBEntity>()
                {
                    new MailRewardDBEntity() { rewardType = RewardType.coin, rewardAmount = 100 },
                    new MailRewardDBEntity() { rewardType = RewardType.card, cardType = CardRarityType.normal, rewardAmount = 10 },
                },
            };
            account.document.playerMail[mail.Key] = mail;
            return new Test_SendSomeMailResponse(GameOPResultCode.Success, mail);
        }

        ResponseBase GooglePlayPurchaseGetToken(Session session, GooglePlayPurchaseGetTokenRequest request)
        {
            return new GooglePlayPurchaseGetTokenResponse("token" + NextKey());
        }

        // Purchases are never paid here.
        ResponseBase GooglePlayPurchaseVerify(Session session, GooglePlayPurchaseVerifyRequest request)
        {
            return new GooglePlayPurchaseVerifyResponse(GooglePlayPurchaseVerifyResultCode.NotPaid, string.Empty);
        }

        ResponseBase IosPurchaseVerify(Session session, IosPurchaseVerifyRequest request)
        {
            return new IosPurchaseVerifyResponse(IosPurchaseVerifyResultCode.NotPaid, string.Empty);
        }

        ResponseBase Sample(Session session, SampleRequest request)
        {
            SampleGOP gop = new SampleGOP(request.NumberOne, request.NumberTwo);
            GameOPResultCode result = gop.execute(session.account == null ? null : session.account.document);
            return new SampleResponse(result, gop.plusResult);
        }

        ResponseBase UpdatePayload(Session session, UpdatePayloadRequest request)
        {
            return new UpdatePayloadResponse(GameOPResultCode.Success);
        }
    }
}
