/*
 * Removes a friend in two phases. Send builds a DeleteFriendGOP and runs its check against the
 * cached player data, sending the request only if that check passes. Handle runs the same GOP's
 * execute on the cache after the server agrees, so the local list changes only on a confirmed
 * delete.
 */
using UnityEngine;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class DeleteFriendRequestAndResponseHandler : TemplateRequestAndResponseHandler<DeleteFriendResponse>
{
    private string playerToDelete;

    /// <summary>
    /// Set in Send and reused by Handle, so Send must run before a reply arrives for execute to
    /// happen.
    /// </summary>
    private DeleteFriendGOP nowGOP;

    public DeleteFriendRequestAndResponseHandler(string playerToDelete, System.Action<DeleteFriendResponse> callback = null)
        : base(callback)
    {
        this.playerToDelete = playerToDelete;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.DeleteFriendOperation; }
    }

    public override void Send()
    {
        nowGOP = new DeleteFriendGOP(playerToDelete);
        var check = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);

        if (check.IsGeneralSuccsess())
        {
            var req = new DeleteFriendRequest(playerToDelete);
            DorvimexPhotonClient.Instance.SendRequest(req);
        }
        else
        {
            ErrorHandle(check);
        }
    }

    public override void Handle(DeleteFriendResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            if (nowGOP != null)
            {
                nowGOP.execute(ClientDataController.Instance.fromServerData.playerData);

                OverlapUIManager.Instance.GetPanel<SocialPanel>(EUIPanelType.Panel).UpdateFriendList();

                // Cleared after use, so a repeated success reply for this handler skips the
                // null-guarded block and does not execute the delete twice.
                nowGOP = null;
            }
        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }
}
