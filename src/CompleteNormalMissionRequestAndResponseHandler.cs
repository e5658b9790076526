/*
 * Completes one normal mission. Send checks FinishNormalMissionWithoutRewardGOP against local
 * player data and sends the request only if the check passes. On a successful result, Handle
 * executes that GOP locally and then hands out the response's rewards. Chest rewards are stored
 * and opened before the direct rewards are applied. Without chests, a SpecificCard among the
 * direct rewards routes the reward step through GetRewardPanel; otherwise the step runs at once.
 */
using Dorvimex.PhotonClient;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.GameOP;
using Dorvimex.Core.Libraries;
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// Complete normal mission request resolve
/// </summary>
public class CompleteNormalMissionRequestAndResponseHandler : TemplateRequestAndResponseHandler<Dorvimex.Game.Photon.Operations.CompleteNormalMissionResponse>
{
    private int missionKey = -1;
    private FinishNormalMissionWithoutRewardGOP nowGOP = null;

    // Send data
    public CompleteNormalMissionRequestAndResponseHandler(int missionKey, 
        System.Action<Dorvimex.Game.Photon.Operations.CompleteNormalMissionResponse> callback = null) : base(callback)
    {
        this.missionKey = missionKey;
    }
    public override PhotonOperationCode Code
    {
        get
        {
            return PhotonOperationCode.CompleteNormalMissionOperation;
        }
    }
    public override void Send()
    {
        nowGOP = new FinishNormalMissionWithoutRewardGOP(missionKey);
        var checkResult = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if(checkResult.IsGeneralSuccsess())
        {
            var request = new CompleteNormalMissionRequest(missionKey);
            DorvimexPhotonClient.Instance.SendRequest(request);
        }
        else
            ErrorHandle(checkResult);
    }

    public override void Handle(Dorvimex.Game.Photon.Operations.CompleteNormalMissionResponse Response)
    {
        if(Response.Result.IsGeneralSuccsess())
        {
            if(nowGOP != null)
            {
                var nowPlayer = ClientDataController.Instance.fromServerData.playerData;
                nowGOP.execute(nowPlayer);
                // Reset so that only the first successful response applies the finish step; later
                // calls to Handle leave local data alone.
                nowGOP = null;

                // The shared reward step adds the direct rewards to the local player, then
                // refreshes player stats and the DailyNormal quest list.
                System.Action action = ()=>
                {
                    var rewardGOP = new ApplyFinalRewardGOP(Response.directRewards);
                    rewardGOP.execute(nowPlayer);

                    //update playerData
                    connectionController.UpdatePlayerStat(Response.directRewards, false, Vector3.one);
                    connectionController.UpdateQuestList(EMissionType.DailyNormal, null);
                };

                #region Chest reward
                if(Response.chestRewards != null)
                {
                    foreach(var chestReward in Response.chestRewards)
                    {
                        // Each chest is added under its own key, which must not already be in
                        // playerChest, and an open request is sent for it straight away.
                        nowPlayer.playerChest.Add(chestReward.Key, chestReward);
                        connectionController.SendOpenChestRequest(chestReward.Key);
                    }
                    // When chests are present, the reward step runs immediately and GetRewardPanel
                    // is not shown, even if the direct rewards include a SpecificCard.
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

                            // The reward step is not run here; it was passed to GetRewardPanel
                            // through InitData.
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
