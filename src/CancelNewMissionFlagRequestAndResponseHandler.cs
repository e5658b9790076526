/*
 * Clears the new flag on a list of missions. Send first runs CancelNewMissionFlagGOP's check
 * against the locally held player data. It sends the request only if that check passes; otherwise
 * it reports the check result through ErrorHandle. The same GOP instance stays in nowGOP, so that
 * Handle, after the server reports success, executes it on the local player data and refreshes the
 * NotAssign quest list.
 */
using Dorvimex.PhotonClient;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.GameOP;
using Dorvimex.Core.Libraries;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;

/// <summary>
/// Cancel new mission flag request resolve
/// </summary>
public class CancelNewMissionFlagRequestAndResponseHandler : TemplateRequestAndResponseHandler<Dorvimex.Game.Photon.Operations.CancelNewMissionFlagResponse>
{
    /// <summary>
    /// The mission ids given to the constructor; the same list feeds both the local GOP and the
    /// server request.
    /// </summary>
    private List<int> missionIDList = new List<int>();
    private CancelNewMissionFlagGOP nowGOP = null;

    // Send data
    public CancelNewMissionFlagRequestAndResponseHandler(List<int> missionIDList, 
        System.Action<Dorvimex.Game.Photon.Operations.CancelNewMissionFlagResponse> callback = null) : base(callback)
    {
        this.missionIDList = missionIDList;
    }
    public override PhotonOperationCode Code
    {
        get
        {
            return PhotonOperationCode.CancelNewMissionFlagOperation;
        }
    }
    public override void Send()
    {
        nowGOP = new CancelNewMissionFlagGOP(missionIDList);
        var checkResult = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if(checkResult.IsGeneralSuccsess())
        {
            var request = new CancelNewMissionFlagRequest(missionIDList);
            DorvimexPhotonClient.Instance.SendRequest(request);
        }
        else
            ErrorHandle(checkResult);
    }

    public override void Handle(Dorvimex.Game.Photon.Operations.CancelNewMissionFlagResponse Response)
    {
        if(Response.Result.IsGeneralSuccsess())
        {
            // nowGOP is only set by Send, so a response reaching a handler whose Send never ran
            // changes no local data.
            if(nowGOP != null)
            {
                nowGOP.execute(ClientDataController.Instance.fromServerData.playerData);
                connectionController.UpdateQuestList(Dorvimex.Game.Utilities.EMissionType.NotAssign, null);
            }
        }
        else
            ErrorHandle(Response.Result);
    }
}
