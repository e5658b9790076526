/*
 * Sends a friend request to another player by the given identifier, with no local check before
 * sending. A successful reply leaves cached data and UI untouched here; only a failure result is
 * acted on, through ErrorHandle.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class SendAddFriendRequestAndResponseHandler : TemplateRequestAndResponseHandler<SendAddFriendResponse>
{
    /// <summary>
    /// Sent as is in SendAddFriendRequest.
    /// </summary>
    private string playerToAdd;

    public SendAddFriendRequestAndResponseHandler(string playerToAdd, System.Action<SendAddFriendResponse> callback = null)
        : base(callback)
    {
        this.playerToAdd = playerToAdd;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.SendAddFriendOperation; }
    }

    public override void Send()
    {
        var req = new SendAddFriendRequest(playerToAdd);
        DorvimexPhotonClient.Instance.SendRequest(req);
    }

    public override void Handle(SendAddFriendResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {

        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }

}
