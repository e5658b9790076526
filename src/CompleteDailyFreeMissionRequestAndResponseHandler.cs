/*
 * Completes one daily free mission. Send validates the finish step locally with
 * FinishDailyFreeWithoutRewardGOP and only then sends the request. On success, Handle runs that
 * same GOP on the local player data, may schedule a reminder notification, and then hands out the
 * response's rewards. Rewards take one of three paths: chests are stored and opened; a reward list
 * holding a SpecificCard is shown in GetRewardPanel, which is given the reward step; or the reward
 * step runs at once.
 */
using Dorvimex.PhotonClient;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.GameOP;
using Dorvimex.Core.Libraries;
using UnityEngine;
using System.Linq;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

/// <summary>
/// Complete daily free mission request resolve
/// </summary>
public class CompleteDailyFreeMissionRequestAndResponseHandler : TemplateRequestAndResponseHandler<CompleteDailyFreeMissionResponse>
{
    private int missionKey = -1;
    private FinishDailyFreeWithoutRewardGOP nowGOP = null;

    // Send data
    public CompleteDailyFreeMissionRequestAndResponseHandler(int missionKey, 
        System.Action<CompleteDailyFreeMissionResponse> callback = null) : base(callback)
    {
        this.missionKey = missionKey;
    }
    public override PhotonOperationCode Code
    {
        get
        {
            return PhotonOperationCode.CompleteDailyFreeMissionOperation;
        }
    }
    public override void Send()
    {
        nowGOP = new FinishDailyFreeWithoutRewardGOP(missionKey);
        var checkResult = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if(checkResult.IsGeneralSuccsess())
        {
            var request = new CompleteDailyFreeMissionRequest(missionKey);
            DorvimexPhotonClient.Instance.SendRequest(request);
        }
        else
            ErrorHandle(checkResult);
    }

    public override void Handle(CompleteDailyFreeMissionResponse Response)
    {
        if(Response.Result.IsGeneralSuccsess())
        {
            if(nowGOP != null)
            {
                var nowPlayer = ClientDataController.Instance.fromServerData.playerData;
                nowGOP.execute(nowPlayer);
                // Cleared after use, so a second success response for this handler does not run
                // the finish step twice.
                nowGOP = null;

                #region Allfinish reward
                var missionList = nowPlayer.missionController.GetMissionsByType(EMissionType.DailyFree);
                // The reminder is considered only while at least one daily free mission is still
                // unfinished; once all are finished, no notification is added.
                if(missionList.Values.Any(mission => mission.isFinish == false))
                {
                    var remainSec = DailyRoutineExcelManager.Instance.GetNearestTimeSpanByClassName("RefreshDailyRewardRoutine");
                    // Added only when the time left before the next daily refresh exceeds
                    // DAILY_REWARD_OBTAIN_TIME. For example, 5000 remaining against a constant of
                    // 3600 schedules the notification with 3600, while 3000 remaining adds
                    // nothing.
                    if(remainSec > GameDefinitions.Instance.DAILY_REWARD_OBTAIN_TIME)
                    {
                        NotificationManager.Instance.Add(GameDefinitions.Instance.NOTIFICATION_ID_DAILYFREEAVAILABLE,
                            GameDefinitions.Instance.DAILY_REWARD_OBTAIN_TIME, string.Empty, string.Empty);
                    }
                    
                }
                #endregion

                // The shared reward step applies the direct rewards to local data, then refreshes
                // player stats and the DailyFree quest list; each branch below either runs it now
                // or hands it to the reward panel.
                System.Action action = ()=>
                {
                    var rewardGOP = new ApplyFinalRewardGOP(Response.directRewards);
                    rewardGOP.execute(nowPlayer);

                    //update playerData
                    connectionController.UpdatePlayerStat(Response.directRewards, false, Vector3.one);
                    connectionController.UpdateQuestList(EMissionType.DailyFree, null);
                };

                #region Chest reward
                if(Response.chestRewards != null)
                {
                    foreach(var chestReward in Response.chestRewards)
                    {
                        // playerChest is keyed by chest key, and Add throws if that key is already
                        // present; an open request follows for each chest.
                        nowPlayer.playerChest.Add(chestReward.Key, chestReward);
                        connectionController.SendOpenChestRequest(chestReward.Key);
                    }
                    action();
                }
                else
                {
                    foreach(var eachFinalReward in Response.directRewards.rewards)
                    {
                        if(eachFinalReward.rewardType == FinalRewardType.SpecificCard)
                        {
                            OverlapUIManager.Instance.GetPanel<GetRewardPanel>(EUIPanelType.Popup).InitData(Response.directRewards, action);
                            OverlapUIManager.Instance.PopupDirectly<GetRewardPanel>();

                            // The reward step is not run here; it was handed to GetRewardPanel
                            // through InitData, and the first SpecificCard found is enough to take
                            // this path.
                            return;
                        }
                    }
                    action();
                }
                #endregion
            }
        }
        else
            ErrorHandle(Response.Result);
    }
}
