// Stands in for the game's Photon server: missions and mail. The GOP of each client handler runs on the server's
// document; rewards come from MissionRewardFunction and ChestRewardFunction. The server's daily jobs (the DailyRoutine
// table's AddNewMissionRoutine and RefreshDailyRewardRoutine, whose classes the first commit does not hold) give the
// missions, in the plainest way: the next rows of the mission table.
using System;
using System.Collections.Generic;
using Dorvimex.Core;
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

        #region Daily jobs
        // Each daily job runs for an account when one of its times of day has passed since it last ran for it (for a new
        // account: at once). The missions it gives go to the account as UpdateNewMissionEvent unless tell is false (the
        // account is fetching its whole document).
        void RunDailyRoutines(Account account, bool tell)
        {
            DateTime now = TimeControl.GetNowTime();
            foreach (DailyRoutineExcelEntity routine in DailyRoutineExcelManager.Instance.GetList)
            {
                DateTime due = now.Date + routine.updateTimeSpan;
                if (due > now)
                {
                    due = due.AddDays(-1);
                }
                DateTime lastRun;
                if (account.routinesRun.TryGetValue(routine.jobClassName, out lastRun) && lastRun >= due)
                {
                    continue;
                }
                account.routinesRun[routine.jobClassName] = now;

                List<PlayerMissionDBEntity> missions = null;
                bool newDay = false;
                if (routine.jobClassName == "AddNewMissionRoutine")
                {
                    missions = AddNewMissionRoutine(account);
                    newDay = true;
                }
                else if (routine.jobClassName == "RefreshDailyRewardRoutine")
                {
                    missions = RefreshDailyRewardRoutine(account);
                }
                if (tell && missions != null && missions.Count > 0)
                {
                    SendEvent(account, new UpdateNewMissionEvent(missions, newDay));
                }
            }
        }

        // A new day of daily normal missions: its renewals start again from the free one, and the missions are made up to
        // the number the player's level allows (PlayerLevelUp maxNormalMissionCount); a player without a mission chest
        // gets one.
        List<PlayerMissionDBEntity> AddNewMissionRoutine(Account account)
        {
            PlayerData document = account.document;
            document.playerDBEntity.RemainRefreshDailyMissionTime = 0;
            List<PlayerMissionDBEntity> given = new List<PlayerMissionDBEntity>();
            PlayerLevelUpExcelEntity level = PlayerLevelUpExcelManager.Instance.GetDataByLv(document.playerDBEntity.AccountLevel);
            int count = document.missionController.GetMissionsByType(EMissionType.DailyNormal).Count;
            for (; level != null && count < level.maxNormalMissionCount; count++)
            {
                PlayerMissionDBEntity mission = GiveNextMission(account, EMissionType.DailyNormal, LastMissionId(document, EMissionType.DailyNormal));
                if (mission == null)
                {
                    break;
                }
                given.Add(mission);
            }
            if (document.missionController.GetMissionsByType(EMissionType.MissionChest).Count == 0)
            {
                GiveNextMission(account, EMissionType.MissionChest, 0);
            }
            return given;
        }

        // New daily free gifts (GameDefinitions.MAX_DAILY_REWARD of them) replace the old ones.
        List<PlayerMissionDBEntity> RefreshDailyRewardRoutine(Account account)
        {
            PlayerMissionController missions = account.document.missionController;
            int last = LastMissionId(account.document, EMissionType.DailyFree);
            foreach (int key in new List<int>(missions.GetMissionsByType(EMissionType.DailyFree).Keys))
            {
                missions.RemoveMission(key);
            }
            List<PlayerMissionDBEntity> given = new List<PlayerMissionDBEntity>();
            for (int i = 0; i < GameDefinitions.Instance.MAX_DAILY_REWARD; i++)
            {
                PlayerMissionDBEntity mission = GiveNextMission(account, EMissionType.DailyFree, last);
                if (mission == null)
                {
                    break;
                }
                given.Add(mission);
                last = mission.mission_id;
            }
            return given;
        }

        // The mission of that kind the player got last (the newest), 0 when none.
        static int LastMissionId(PlayerData document, EMissionType type)
        {
            int last = 0;
            foreach (PlayerMissionDBEntity mission in document.missionController.GetMissionsByType(type).Values)
            {
                last = mission.mission_id;
            }
            return last;
        }

        // The next row of that kind in the mission table after afterId (going round), that the player does not hold,
        // given to the player; null when there is none.
        PlayerMissionDBEntity GiveNextMission(Account account, EMissionType type, int afterId)
        {
            PlayerData document = account.document;
            List<MissionExcelEntity> rows = MissionExcelManager.Instance.GetList.FindAll(row => row.missionType == type);
            int start = rows.FindIndex(row => row.id == afterId) + 1;
            for (int i = 0; i < rows.Count; i++)
            {
                MissionExcelEntity row = rows[(start + i) % rows.Count];
                bool held = false;
                foreach (PlayerMissionDBEntity each in document.missionController.GetMissionsByType(type).Values)
                {
                    held |= each.mission_id == row.id;
                }
                if (held)
                {
                    continue;
                }
                PlayerMissionDBEntity mission = new PlayerMissionDBEntity()
                {
                    Key = NextKey(),
                    PlayerKey = account.key,
                    mission_id = row.id,
                    mission_type = type,
                    rewardArenaLv = document.playerDBEntity.ArenaLV,
                };
                document.missionController.AddNewMission(mission);
                return mission;
            }
            return null;
        }
        #endregion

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
            PlayerMissionDBEntity next = GiveNextMission(account, EMissionType.MissionChest, gop.mission.mission_id);
            return new CompletePointMissionResponse(request.missionKey, GameOPResultCode.Success, reward.direct, chests, next);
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

        // The next daily normal mission replaces the renewed one.
        ResponseBase RenewNormalMission(Account account, RenewNormalMissionRequest request)
        {
            RenewNormalMissionGOP gop = new RenewNormalMissionGOP(request.missionKey, request.isUsingDiamond);
            GameOPResultCode result = gop.execute(account.document);
            PlayerMissionDBEntity next = result.IsGeneralSuccsess() ? GiveNextMission(account, EMissionType.DailyNormal, gop.mission.mission_id) : null;
            return new RenewNormalMissionResponse(result, request.missionKey, next, account.document.playerDBEntity.RemainRefreshDailyMissionTime, null);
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

        // The account that is the game's admin: mails written to the admin go to its box.
        const string AdminKey = "admin";

        // What the player writes goes to the admin's box as a mail from the player (titled with the player's name), and
        // to the admin as the mail event when logged in; written before the admin's account is made, it waits for it.
        ResponseBase UserSendMailToAdmin(Account account, UserSendMailToAdminRequest request)
        {
            MailDBEntity mail = new MailDBEntity()
            {
                Key = NextKey(),
                SendPlayer = account.key,
                ReceivePlayer = AdminKey,
                SendTime = DateTime.Now,
                Title = account.document.playerDBEntity.AccountName,
                Content = request.content ?? string.Empty,
                RewardListInMail = new List<MailRewardDBEntity>(),
            };
            Account admin = FindAccount(AdminKey);
            if (admin == null)
            {
                m_mailsToAdmin.Add(mail);
            }
            else
            {
                admin.document.playerMail[mail.Key] = mail;
                SendEvent(admin, new SendMailAdminEvent(GameOPResultCode.Success, mail));
            }
            return new UserSendMailToAdminResponse(GameOPResultCode.Success);
        }

        readonly List<MailDBEntity> m_mailsToAdmin = new List<MailDBEntity>();

        // A new account: the admin's gets the mails written to the admin before it was made.
        void GiveWaitingMails(Account account)
        {
            if (account.key != AdminKey)
            {
                return;
            }
            foreach (MailDBEntity mail in m_mailsToAdmin)
            {
                account.document.playerMail[mail.Key] = mail;
            }
            m_mailsToAdmin.Clear();
        }

        // The admin's tool (no client sends it): the mail goes into each receiver's document, and to the receiver as the
        // mail event when logged in.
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
