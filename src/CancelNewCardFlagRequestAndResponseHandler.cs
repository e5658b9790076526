/*
 * Runs the cancel-new-card-flag operation for a list of card IDs. It checks locally before sending
 * and applies the change locally only after the server agrees. Send builds a CancelNewCardFlagGOP
 * and checks it against the cached player data. Only a passing check sends the request; otherwise
 * the result code goes to ErrorHandle and nothing is sent. On a success response, Handle executes
 * that same GOP on the cached data.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;
using Dorvimex.PhotonClient;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using FenleLin;

public class CancelNewCardFlagRequestAndResponseHandler : TemplateRequestAndResponseHandler<CancelNewCardFlagResponse>
{
    List<int> cardIDList;
    /// <summary>
    /// Built in Send and kept, so Handle applies exactly the operation that was checked.
    /// </summary>
    CancelNewCardFlagGOP nowGOP;

    public CancelNewCardFlagRequestAndResponseHandler(List<int> cardIDList, Action<CancelNewCardFlagResponse> callback = null) : base(callback)
    {
        this.cardIDList = cardIDList;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.CancelNewCardFlagOperation; }
    }

    public override void Send()
    {
        nowGOP = new CancelNewCardFlagGOP(cardIDList);
        GameOPResultCode GOPresult = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if (GOPresult.IsGeneralSuccsess())
        {
            CancelNewCardFlagRequest request = new CancelNewCardFlagRequest(cardIDList);
            DorvimexPhotonClient.Instance.SendRequest(request);

        }
        else
        {
            ErrorHandle(GOPresult);
        }
    }

    public override void Handle(CancelNewCardFlagResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            // Null when Handle runs without Send having built the GOP; then nothing is applied
            // locally.
            if (nowGOP != null)
            {
                nowGOP.execute(ClientDataController.Instance.fromServerData.playerData);
            }


        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }
}
