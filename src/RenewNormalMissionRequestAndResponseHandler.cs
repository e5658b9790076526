/*
 * Replaces one normal mission, with or without spending diamonds according to isUsingDiamond. Send
 * validates a RenewNormalMissionGOP against local player data and sends the request only when that
 * check passes. On success Handle applies that GOP locally and adds the new mission returned by
 * the server. It then pushes the mission to the daily normal quest list, refreshes player stats
 * and closes the renewal popup.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class RenewNormalMissionRequestAndResponseHandler : TemplateRequestAndResponseHandler<RenewNormalMissionResponse>
{
    int missionKey;
    bool isUsingDiamond;

    public RenewNormalMissionRequestAndResponseHandler(int missionKey, bool isUsingDiamond, Action<RenewNormalMissionResponse> callback = null) : base(callback)
    {
        this.missionKey = missionKey;
        this.isUsingDiamond = isUsingDiamond;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.RenewNormalMissionOperation; }
    }

    RenewNormalMissionGOP nowGOP;
    public override void Send()
    {
        nowGOP = new RenewNormalMissionGOP(missionKey, isUsingDiamond);
        var resultCode = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if (resultCode.IsGeneralSuccsess())
        {
            var request = new RenewNormalMissionRequest(missionKey, isUsingDiamond);
            DorvimexPhotonClient.Instance.SendRequest(request);
        }
        else
        {
            this.ErrorHandle(resultCode);
        }
    }

    public override void Handle(RenewNormalMissionResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            // nowGOP is cleared after its first use. A further success response for this handler,
            // or one that arrives before Send has set it, therefore changes nothing.
            if (nowGOP != null)
            {
                var playerData = ClientDataController.Instance.fromServerData.playerData;

                nowGOP.execute(playerData);
                nowGOP = null;

                playerData.missionController.AddNewMission(Response.newMission);

                // The quest list gets the same mission object that was just added to the mission
                // controller, filed under EMissionType.DailyNormal.
                connectionController.UpdateQuestList(EMissionType.DailyNormal, Response.newMission);
                

                connectionController.UpdatePlayerStat();
                OverlapUIManager.Instance.ClosePopupDirectly<RenewNormalMissionPanel>();
            }
        }
        else
        {
            this.ErrorHandle(Response.Result);
        }

    }
}
