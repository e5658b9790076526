/*
 * Requests a list of replays described by a GetListReplaySetting, sending it with no local check.
 * Handle does no work on success, so the replay list reaches the caller only through the callback,
 * which the base class invokes before Handle.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class GetListReplayRequestAndResponseHandler : TemplateRequestAndResponseHandler<GetListReplayResponse>
{
    GetListReplaySetting setting;
    public GetListReplayRequestAndResponseHandler(GetListReplaySetting setting, Action<GetListReplayResponse> callback = null) : base(callback)
    {
        this.setting = setting;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.GetListReplayOperation; }
    }

    public override void Send()
    {
        var request = new GetListReplayRequest(setting);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(GetListReplayResponse Response)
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
