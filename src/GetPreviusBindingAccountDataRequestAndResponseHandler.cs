/*
 * Looks up account data already bound to a given Facebook user ID and opens the Facebook binding
 * panel with it. Send sends userFBID. On success the panel gets retData; on
 * NoAccountOrPasswordError it opens with null; any other result goes to ErrorHandle.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;
using Dorvimex.PhotonClient;
using FenleLin;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.GameOP;

public class GetPreviusBindingAccountDataRequestAndResponseHandler : TemplateRequestAndResponseHandler<GetPreviusBindingAccountDataResponse>
{
    private string userFBID;

    public GetPreviusBindingAccountDataRequestAndResponseHandler(string userFBID, Action<GetPreviusBindingAccountDataResponse> callback = null) : base(callback)
    {
        this.userFBID = userFBID;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.GetPreviusBindingAccountDataOperation; }
    }

    public override void Send()
    {
        GetPreviusBindingAccountDataRequest request = new GetPreviusBindingAccountDataRequest(userFBID);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(GetPreviusBindingAccountDataResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            OverlapUIManager.Instance.PopupDirectly<FacebookBindingPanel>().InitData(Response.retData);
        }
        else if (Response.Result == GameOPResultCode.NoAccountOrPasswordError)
        {
            // This result is not treated as an error here: the same panel opens, with null in
            // place of account data.
            OverlapUIManager.Instance.PopupDirectly<FacebookBindingPanel>().InitData(null);
        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }
}
