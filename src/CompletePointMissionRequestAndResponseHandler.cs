/*
 * Completes one point mission. It checks FinishPointMissionWithoutRewardGOP against local player
 * data before sending, and executes the GOP locally when the server reports success. Unlike the
 * other mission handlers, Handle applies direct rewards at once without a reward panel. It then
 * stores and opens any chest rewards, adds the follow-up chest mission from the response, and
 * refreshes player stats and the MissionChest quest list.
 */
using Dorvimex.PhotonClient;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.GameOP;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// Complete point mission request resolve
/// </summary>
public class CompletePointMissionRequestAndResponseHandler : TemplateRequestAndResponseHandler<CompletePointMissionResponse>
{
    private int missionKey = -1;
    private FinishPointMissionWithoutRewardGOP nowGOP = null;

    // Send data
    public CompletePointMissionRequestAndResponseHandler(int missionKey, 
        System.Action<CompletePointMissionResponse> callback = null) : base(callback)
    {
        this.missionKey = missionKey;
    }
    public override PhotonOperationCode Code
    {
        get
        {
            return PhotonOperationCode.CompletePointMissionOperation;
        }
    }
    public override void Send()
    {
        nowGOP = new FinishPointMissionWithoutRewardGOP(missionKey);
        var checkResult = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if(checkResult.IsGeneralSuccsess())
        {
            var request = new CompletePointMissionRequest(missionKey);
            DorvimexPhotonClient.Instance.SendRequest(request);
        }
        else
            ErrorHandle(checkResult);
    }

    public override void Handle(CompletePointMissionResponse Response)
    {
        if(Response.Result.IsGeneralSuccsess())
        {
            if(nowGOP != null)
            {
                var nowPlayer = ClientDataController.Instance.fromServerData.playerData;
                nowGOP.execute(nowPlayer);
                // Cleared so that a repeated success response does not finish the mission a second
                // time.
                nowGOP = null;
                // Direct rewards are applied before chests are handled, whether or not any chests
                // were returned.
                var rewardGOP = new ApplyFinalRewardGOP(Response.directRewards);
                rewardGOP.execute(nowPlayer);
                
                #region Chest reward
                if(Response.chestRewards != null)
                {
                    foreach(var chestReward in Response.chestRewards)
                    {
                        // Adds each chest under its key (Add throws on a key already present) and
                        // requests its opening immediately.
                        nowPlayer.playerChest.Add(chestReward.Key, chestReward);
                        connectionController.SendOpenChestRequest(chestReward.Key);
                    }
                }
                #endregion

                #region Next mission chest
                // The next chest mission comes from the response itself and is added after the
                // current one has been finished locally.
                nowPlayer.missionController.AddNewMission(Response.newChestMission);
                #endregion

                //Update data
                connectionController.UpdatePlayerStat(Response.directRewards, false, UnityEngine.Vector3.one);
                connectionController.UpdateQuestList(EMissionType.MissionChest, null);
            }
        }
        else
            ErrorHandle(Response.Result);
    }
}
