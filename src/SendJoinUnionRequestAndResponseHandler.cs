/*
 * Sends a request to join the union named by unionToAdd, with no local check. A success response
 * changes no local data here; the caller sees it only through the callback the base class runs
 * before Handle. Failure codes are logged.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class SendJoinUnionRequestAndResponseHandler : TemplateRequestAndResponseHandler<SendJoinUnionResponse>
{
    string unionToAdd;
    public SendJoinUnionRequestAndResponseHandler(string unionToAdd, Action<SendJoinUnionResponse> callback = null) : base(callback)
    {
        this.unionToAdd = unionToAdd;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.SendJoinUnionOperation; }
    }

    public override void Send()
    {
        var request = new SendJoinUnionRequest(unionToAdd);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(SendJoinUnionResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
        }
        else
        {
            this.ErrorHandle(Response.Result);
        }
    }
}
