// Stands in for the game's Photon server: missions and mail. The GOP of each client handler runs on the server's
// document; rewards come from MissionRewardFunction and ChestRewardFunction.
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.GameServer
{
    public partial class StandInGameServer
    {
        void RegisterMissionAndMailHandlers()
        {
            On<CompletePointMissionRequest>(CompletePointMission);
            On<CompleteNormalMissionRequest>(CompleteNormalMission);
            On<CompleteDailyFreeMissionRequest>(CompleteDailyFreeMission);
            On<RenewNormalMissionRequest>(RenewNormalMission);
            On<CancelNewMissionFlagRequest>(CancelNewMissionFlag);
            On<ReadNewMailRequest>(ReadNewMail);
            On<DeleteMailRequest>(DeleteMail);
            On<ObtainMailAllRewardRequest>(ObtainMailAllReward);
            On<UserSendMailToAdminRequest>(UserSendMailToAdmin);
            On<SendMailAdminRequest>(SendMailAdmin);
        }

        // The reward of a finished mission: made before the mission's GOP runs, given after it, as the client applies it.
        class MissionReward
        {
            public FinalRewardData direct;
            public List<IntermediateChestDBGroup> chestGroups;
        }

        static MissionReward MakeMissionReward(Account account, PlayerMissionDBEntity mission)
        {
            MissionReward reward = new MissionReward();
            MissionRewardFunction.GetFromMission(account.document, mission, out reward.direct, out reward.chestGroups);
            return reward;
        }

        List<ChestDBEntity> GiveMissionReward(Account account, MissionReward reward)
        {
            new ApplyFinalRewardGOP(reward.direct).execute(account.document);
            if (reward.chestGroups.Count == 0)
            {
                return null;
            }
            return reward.chestGroups.ConvertAll(group => AddChest(account, group));
        }

        ResponseBase CompletePointMission(Account account, CompletePointMissionRequest request)
        {
            FinishPointMissionWithoutRewardGOP gop = new FinishPointMissionWithoutRewardGOP(request.missionKey);
            GameOPResultCode result = gop.check(account.document);
            if (!result.IsGeneralSuccsess())
            {
                return new CompletePointMissionResponse(request.missionKey, result, null, null, null);
            }
            MissionReward reward = MakeMissionReward(account, gop.mission);
            gop.execute(account.document);
            List<ChestDBEntity> chests = GiveMissionReward(account, reward);
            // The first commit holds no rule for the next chest mission: none is given.
            return new CompletePointMissionResponse(request.missionKey, GameOPResultCode.Success, reward.direct, chests, null);
        }

        ResponseBase CompleteNormalMission(Account account, CompleteNormalMissionRequest request)
        {
            FinishNormalMissionWithoutRewardGOP gop = new FinishNormalMissionWithoutRewardGOP(request.missionKey);
            GameOPResultCode result = gop.check(account.document);
            if (!result.IsGeneralSuccsess())
            {
                return new CompleteNormalMissionResponse(request.missionKey, result, null, null);
            }
            MissionReward reward = MakeMissionReward(account, gop.mission);
            gop.execute(account.document);
            return new CompleteNormalMissionResponse(request.missionKey, GameOPResultCode.Success, reward.direct, GiveMissionReward(account, reward));
        }

        ResponseBase CompleteDailyFreeMission(Account account, CompleteDailyFreeMissionRequest request)
        {
            FinishDailyFreeWithoutRewardGOP gop = new FinishDailyFreeWithoutRewardGOP(request.missionKey);
            GameOPResultCode result = gop.check(account.document);
            if (!result.IsGeneralSuccsess())
            {
                return new CompleteDailyFreeMissionResponse(request.missionKey, result, null, null);
            }
            MissionReward reward = MakeMissionReward(account, gop.mission);
            gop.execute(account.document);
            return new CompleteDailyFreeMissionResponse(request.missionKey, GameOPResultCode.Success, reward.direct, GiveMissionReward(account, reward));
        }

        // The first commit holds no rule for the new mission: none is given.
        ResponseBase RenewNormalMission(Account account, RenewNormalMissionRequest request)
        {
            GameOPResultCode result = new RenewNormalMissionGOP(request.missionKey, request.isUsingDiamond).execute(account.document);
            return new RenewNormalMissionResponse(result, request.missionKey, null, account.document.playerDBEntity.RemainRefreshDailyMissionTime, null);
        }

        ResponseBase CancelNewMissionFlag(Account account, CancelNewMissionFlagRequest request)
        {
            GameOPResultCode result = new CancelNewMissionFlagGOP(request.missionIDList).execute(account.document);
            return new CancelNewMissionFlagResponse(result, request.missionIDList);
        }

        ResponseBase ReadNewMail(Account account, ReadNewMailRequest request)
        {
            return new ReadNewMailResponse(new ReadNewMailGOP(request.MailKey).execute(account.document));
        }

        ResponseBase DeleteMail(Account account, DeleteMailRequest request)
        {
            return new DeleteMailResponse(new DeleteMailGOP(request.MailKey).execute(account.document));
        }

        // Each reward of the mail: a chest (ChestRewardFunction) or a direct reward (MissionRewardFunction).
        ResponseBase ObtainMailAllReward(Account account, ObtainMailAllRewardRequest request)
        {
            PlayerData document = account.document;
            GetAllRewardFromSingleMailGOP gop = new GetAllRewardFromSingleMailGOP(request.MailKey);
            GameOPResultCode result = gop.check(document);
            if (!result.IsGeneralSuccsess())
            {
                return new ObtainMailAllRewardResponse(result);
            }

            List<FinalRewardData> direct = new List<FinalRewardData>();
            List<IntermediateChestDBGroup> chestGroups = new List<IntermediateChestDBGroup>();
            foreach (MailRewardDBEntity mailReward in gop.mail.RewardListInMail)
            {
                mailReward.CreateRewardContentData();
                RewardContentExcelEntity content = mailReward.RewardContent;
                if (content == null)
                {
                    continue;
                }
                if (content.rewardType == RewardType.chest)
                {
                    chestGroups.Add(ChestRewardFunction.CreateNewChest_FromPreset(content.chestType, mailReward.rewardArenaLv, document, true));
                }
                else
                {
                    direct.Add(MissionRewardFunction.GenerateMissionRewards(document, new GainGeneralRewardData()
                    {
                        rewardType = content.rewardType,
                        chestType = content.chestType,
                        cardType = content.cardType,
                        specificCardId = content.specificCardId,
                        rewardQuantity = content.rewardQuantity
                    }));
                }
            }

            gop.execute(document);
            foreach (FinalRewardData reward in direct)
            {
                new ApplyFinalRewardGOP(reward).execute(document);
            }
            List<ChestDBEntity> chests = chestGroups.ConvertAll(group => AddChest(account, group));
            return new ObtainMailAllRewardResponse(GameOPResultCode.Success, direct, chests.Count > 0 ? chests : null);
        }

        ResponseBase UserSendMailToAdmin(Account account, UserSendMailToAdminRequest request)
        {
            return new UserSendMailToAdminResponse(GameOPResultCode.Success);
        }

        // The mail goes into each receiver's document, and to the receiver as the mail event when logged in.
        ResponseBase SendMailAdmin(Account account, SendMailAdminRequest request)
        {
            SendMailData mailData = request.MailData;
            if (mailData != null && mailData.receivers != null)
            {
                for (int i = 0; i < mailData.receivers.Count; i++)
                {
                    Account receiver = FindAccount(mailData.receivers[i] == null ? null : mailData.receivers[i].ToLowerInvariant());
                    if (receiver == null)
                    {
                        continue;
                    }
                    MailDBEntity mail = new MailDBEntity();
                    mail.ConstructEntityFromMailData(mailData, i, account.document.playerDBEntity);
                    mail.Key = NextKey();
                    mail.ReceivePlayer = receiver.key;
                    foreach (MailRewardDBEntity reward in mail.RewardListInMail)
                    {
                        reward.Key = NextKey();
                    }
                    mail.FillInRewardData();
                    receiver.document.playerMail[mail.Key] = mail;
                    SendEvent(receiver, new SendMailAdminEvent(GameOPResultCode.Success, mail));
                }
            }
            return new SendMailAdminResponse(GameOPResultCode.Success);
        }
    }
}
