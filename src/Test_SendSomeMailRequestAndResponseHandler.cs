/*
 * Test hook that asks the server to send a mail. On success Handle adds the returned mail to the
 * player's mail collection under its Key and refreshes the mailbox popup's list; failures are
 * logged.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class Test_SendSomeMailRequestAndResponseHandler : TemplateRequestAndResponseHandler<Test_SendSomeMailResponse>
{
    public Test_SendSomeMailRequestAndResponseHandler(Action<Test_SendSomeMailResponse> callback = null) : base(callback)
    {
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.Test_SendSomeMailOperation; }
    }

    public override void Send()
    {
        // The request argument is fixed at 1, and the constructor takes no parameters to change
        // it.
        var getTestRequest = new Test_SendSomeMailRequest(1);
        DorvimexPhotonClient.Instance.SendRequest(getTestRequest);
    }

    public override void Handle(Test_SendSomeMailResponse Response)
    {
        if (Response.result.IsGeneralSuccsess())
        {
            ClientDataController.Instance.fromServerData.playerData.playerMail.Add(Response.Mail.Key, Response.Mail);

            OverlapUIManager.Instance.GetPanel<MailBoxPanel>(EUIPanelType.Popup).UpdateMailList();
        }
        else
        {
            this.ErrorHandle(Response.result);
        }
    }
}
