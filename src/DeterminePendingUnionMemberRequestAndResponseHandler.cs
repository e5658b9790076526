/*
 * Accepts or refuses a player's pending request to join the union. Send builds a
 * DeterminePendingMemberGOP from the player name and the accept flag, checks it against local
 * player data, and sends the same two values to the server only if the check passes. On a success
 * response Handle executes that stored GOP on local data and refreshes the social panel's
 * pending-member list. Every failure is logged through ErrorHandle.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class DeterminePendingUnionMemberRequestAndResponseHandler : TemplateRequestAndResponseHandler<DeterminePendingUnionMemberResponse>
{
    string playerName;
    /// <summary>
    /// Holds the constructor's accept argument; the same value goes to both the GOP and the
    /// request, so the local and server decisions always match.
    /// </summary>
    bool acceptOrRefuse;
    public DeterminePendingUnionMemberRequestAndResponseHandler(string playerName, bool accept, Action<DeterminePendingUnionMemberResponse> callback = null) : base(callback)
    {
        this.playerName = playerName;
        this.acceptOrRefuse = accept;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.DeterminePendingUnionMemberOperation; }
    }

    DeterminePendingMemberGOP nowGOP;
    public override void Send()
    {
        nowGOP = new DeterminePendingMemberGOP(playerName, acceptOrRefuse);
        var resultCode = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if (resultCode.IsGeneralSuccsess())
        {
            var request = new DeterminePendingUnionMemberRequest(playerName, acceptOrRefuse);
            DorvimexPhotonClient.Instance.SendRequest(request);
        }
        else
        {
            this.ErrorHandle(resultCode);
        }

    }

    public override void Handle(DeterminePendingUnionMemberResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            nowGOP.execute(ClientDataController.Instance.fromServerData.playerData);
            //依照訊息作出對應修改
            OverlapUIManager.Instance.GetPanel<SocialPanel>(EUIPanelType.Panel).UpdatePendingUnionMemberList();
        }
        else
        {
            this.ErrorHandle(Response.Result);
        }
    }

}
