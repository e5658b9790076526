/*
 * Requests the details of one replay by its key, with no local check before sending. On success
 * Handle changes nothing locally; the caller gets the response through the callback, which the
 * base class calls before Handle. Failures are logged.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class GetReplayDetailRequestAndResponseHandler : TemplateRequestAndResponseHandler<GetReplayDetailResponse>
{
    int replayKey;

    public GetReplayDetailRequestAndResponseHandler(int replayKey, Action<GetReplayDetailResponse> callback = null) : base(callback)
    {
        this.replayKey = replayKey;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.GetReplayDetailOperation; }
    }

    public override void Send()
    {
        var request = new GetReplayDetailRequest(replayKey);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(GetReplayDetailResponse Response)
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
