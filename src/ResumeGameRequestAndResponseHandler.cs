/*
 * Resumes a 1v1 battle in the room given by roomID. Send forwards the room id with no local check.
 * On success Handle saves the comeback UI panel state, then passes the whole response to the
 * battle bridge to resume the battle; failures are logged.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using FenleLin;

public class ResumeGameRequestAndResponseHandler : TemplateRequestAndResponseHandler<ResumeGameResponse>
{
    int roomID;

    public ResumeGameRequestAndResponseHandler(int roomID, Action<ResumeGameResponse> callback = null) : base(callback)
    {
        this.roomID = roomID;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.ResumeGameOperation; }
    }

    public override void Send()
    {
        var request = new ResumeGameRequest(roomID);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(ResumeGameResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            BattleSetting battleSetting = Response.battleSetting;
            OverlapUIManager.Instance.SaveComebackUIPanel(true);
            BattleBridgeController.Instance.Resume1v1Battle(Response);
        }
        else
        {
            this.ErrorHandle(Response.Result);
        }
    }
}
