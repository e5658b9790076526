/*
 * Sends the chosen emoji index to the server. A success only logs the index the response carries.
 * A failed result goes to ErrorHandle, which here just defers to the base implementation.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;
using Dorvimex.PhotonClient;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Photon.Operations;
using FenleLin;

public class PlayerPassEmojiRequestAndResponseHandler : TemplateRequestAndResponseHandler<PlayerPassEmojiResponse>
{
    private string emoji_index;

    public PlayerPassEmojiRequestAndResponseHandler(string emoji_index, Action<PlayerPassEmojiResponse> callback = null) : base(callback)
    {
        this.emoji_index = emoji_index;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.PassEmojiOperation; }
    }

    public override void Send()
    {
        PlayerPassEmojiRequest request = new PlayerPassEmojiRequest(this.emoji_index);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(PlayerPassEmojiResponse response)
    {
        PlayerPassEmojiResponse Response = response;
        if (Response.Result.IsGeneralSuccsess())
        {
            // Nothing is drawn here; emoji windows are shown by PlayerPassEmojiEventHandler when a
            // PassEmoji event arrives.
            UnityEngine.Debug.Log(string.Format("<color=orange> {0} </color>", Response.emoji_index));
        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }
    public override void ErrorHandle(GameOPResultCode errorCode)
    {
        base.ErrorHandle(errorCode);
    }

}
