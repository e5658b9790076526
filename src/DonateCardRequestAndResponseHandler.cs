/*
 * Donates a card against the request identified by askingRecordKey. Send checks a DonateCardGOP
 * locally and sends the request only if that check succeeds. The GOP is kept in nowGOP so Handle
 * can execute it on local player data once the server confirms. Local and server failures both
 * pass to ErrorHandle, which only defers to the base logger.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class DonateCardRequestAndResponseHandler : TemplateRequestAndResponseHandler<DonateCardResponse>
{
    int askingRecordKey;
    public DonateCardRequestAndResponseHandler(int askingRecordKey, Action<DonateCardResponse> callback = null) : base(callback)
    {
        this.askingRecordKey = askingRecordKey;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.DonateCardOperation; }
    }
    DonateCardGOP nowGOP;
    public override void Send()
    {
        nowGOP = new DonateCardGOP(askingRecordKey);
        var resultCode = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if (resultCode.IsGeneralSuccsess())
        {
            var request = new DonateCardRequest(askingRecordKey);
            DorvimexPhotonClient.Instance.SendRequest(request);
        }
        else
        {
            this.ErrorHandle(resultCode);
        }
    }

    public override void Handle(DonateCardResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            // Needs Send to have run first on this instance, since nowGOP is only set there.
            nowGOP.execute(ClientDataController.Instance.fromServerData.playerData);
        }
        else
        {
            this.ErrorHandle(Response.Result);
        }
    }
    public override void ErrorHandle(GameOPResultCode errorCode)
    {
        base.ErrorHandle(errorCode);
    }
}
