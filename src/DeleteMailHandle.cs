/*
 * Deletes a mail by key. Send validates the deletion with DeleteMailGOP.check against the cached
 * player data and posts the request only on success; otherwise it reports the check's code through
 * ErrorHandle. When the server confirms, Handle applies the same GOP to the cache and redraws the
 * mailbox list.
 */
using UnityEngine;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class DeleteMailRequestResponseHandler : TemplateRequestAndResponseHandler<DeleteMailResponse>
{
    private int mailKey;

    /// <summary>
    /// Created in Send; if Send never ran, Handle's null guard skips the local update and the list
    /// refresh. The instance that passed check is the one executed, so both steps work on the same
    /// mail key.
    /// </summary>
    private DeleteMailGOP nowGOP;

    public DeleteMailRequestResponseHandler(int mailKey, System.Action<DeleteMailResponse> callback = null) 
        : base(callback)
    {
        this.mailKey = mailKey;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.DeleteMailOperation; }
    }

    public override void Send()
    {
        nowGOP = new DeleteMailGOP(mailKey);
        var check = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);

        if (check.IsGeneralSuccsess())
        {
            var req = new DeleteMailRequest(mailKey);
            DorvimexPhotonClient.Instance.SendRequest(req);
        }
        else
        {
            ErrorHandle(check);
        }
    }

    public override void Handle(DeleteMailResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            if (nowGOP != null)
            {
                nowGOP.execute(ClientDataController.Instance.fromServerData.playerData);
               

                OverlapUIManager.Instance.GetPanel<MailBoxPanel>(EUIPanelType.Panel).UpdateMailList();
            }
        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }

}
