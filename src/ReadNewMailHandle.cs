/*
 * Marks a new mail as read. Send runs ReadNewMailGOP.check on the cached player data and sends the
 * request only on success, reporting a failed check through ErrorHandle. After the server
 * confirms, Handle executes the same GOP on the cache and refreshes the mailbox list, so the local
 * read state changes only with server agreement.
 */
using UnityEngine;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class ReadNewMailRequestResponseHandler : TemplateRequestAndResponseHandler<ReadNewMailResponse>
{
    private int mailKey;

    /// <summary>
    /// Null when Send never created it, in which case a success reply changes nothing locally.
    /// </summary>
    private ReadNewMailGOP nowGOP;

    public ReadNewMailRequestResponseHandler(int mailKey, System.Action<ReadNewMailResponse> callback = null) 
        : base(callback)
    {
        this.mailKey = mailKey;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.ReadNewMailOperation; }
    }

    public override void Send()
    {
        nowGOP = new ReadNewMailGOP(mailKey);
        var check = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);

        if (check.IsGeneralSuccsess())
        {
            var req = new ReadNewMailRequest(mailKey);
            DorvimexPhotonClient.Instance.SendRequest(req);
        }
        else
        {
            ErrorHandle(check);
        }
    }

    public override void Handle(ReadNewMailResponse Response)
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
