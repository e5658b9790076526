/*
 * Accepts or declines a pending friend invite. Send checks ReplyFriendInviteGOP with the same
 * player and accept flag that go into the request, and sends only if the check passes. On success,
 * Handle executes the GOP on the cached data and replaces the cached friend status with the one in
 * the reply. It then refreshes both the pending list and the friend list of the social panel.
 */
using UnityEngine;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class ReplyFriendInviteRequestAndResponseHandler : TemplateRequestAndResponseHandler<ReplyFriendInviteResponse>
{
    private string playerToReply;

    /// <summary>
    /// True to accept, false to decline; passed unchanged to both the GOP and the request.
    /// </summary>
    private bool accept;

    private ReplyFriendInviteGOP nowGOP;

    public ReplyFriendInviteRequestAndResponseHandler(string playerToReply, bool accept, System.Action<ReplyFriendInviteResponse> callback = null)
        : base(callback)
    {
        this.playerToReply = playerToReply;

        this.accept = accept;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.ReplyFriendInviteOperation; }
    }

    public override void Send()
    {
        nowGOP = new ReplyFriendInviteGOP(playerToReply, accept);
        var check = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);

        if (check.IsGeneralSuccsess())
        {
            var req = new ReplyFriendInviteRequest(playerToReply, accept);
            DorvimexPhotonClient.Instance.SendRequest(req);
        }
        else
        {
            ErrorHandle(check);
        }
    }

    public override void Handle(ReplyFriendInviteResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            if (nowGOP != null)
            {
                nowGOP.execute(ClientDataController.Instance.fromServerData.playerData);
                // Written after execute, so the server's friendStatus is the value left in the
                // cache.
                ClientDataController.Instance.fromServerData.playerData.friendStatus = Response.friendStatus;

                OverlapUIManager.Instance.GetPanel<SocialPanel>(EUIPanelType.Panel).UpdatePendingFriendList();
                OverlapUIManager.Instance.GetPanel<SocialPanel>(EUIPanelType.Panel).UpdateFriendList();

                nowGOP = null;
            }
        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }

    /// <summary>
    /// Adds nothing to the base behavior; failures from Send and Handle both end up in
    /// base.ErrorHandle.
    /// </summary>
    public override void ErrorHandle(GameOPResultCode errorCode)
    {
        base.ErrorHandle(errorCode);
    }

}
