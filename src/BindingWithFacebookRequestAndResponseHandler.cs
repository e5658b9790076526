/*
 * Binds the current account to the given login data on the server and applies the reply. Send
 * wraps bindingData in a BindingWithFacebookRequest. Handle closes the waiting panel first. On
 * success it replaces the cached player entity, copies the login method, long token and hashed
 * password into local data and saves them, refreshes the options panel and shows a localized
 * success popup. A NoAccountOrPasswordError result shows a localized failure popup instead, and
 * any other result goes to ErrorHandle.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;
using Dorvimex.PhotonClient;
using FenleLin;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.GameOP;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Data;

public class BindingWithFacebookRequestAndResponseHandler : TemplateRequestAndResponseHandler<BindingWithFacebookResponse>
{
    /// <summary>
    /// Login data to bind, kept from construction until Send builds the request.
    /// </summary>
    private LoginData bindingData;

    public BindingWithFacebookRequestAndResponseHandler(LoginData bindingData, Action<BindingWithFacebookResponse> callback = null) : base(callback)
    {
        this.bindingData = bindingData;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.BindingWithFacebookOperation; }
    }

    public override void Send()
    {
        BindingWithFacebookRequest request = new BindingWithFacebookRequest(bindingData);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(BindingWithFacebookResponse Response)
    {
        // Closed before the result is checked, so the waiting panel goes away on every outcome.
        OverlapUIManager.Instance.ClosePopupDirectly<WaitingPanel>();
        if (Response.Result.IsGeneralSuccsess())
        {
            ClientDataController.Instance.fromServerData.playerData.playerDBEntity = Response.retData;

            // The login method is written to both the in-memory login data and the stored local
            // data so the two agree.
            ClientDataController.Instance.fromServerData.playerData.loginData.LoginMethod = Response.retData.LoginMethod;
            ClientDataController.Instance.clientLocalData.storeLoginType = Response.retData.LoginMethod;
            ClientDataController.Instance.clientLocalData.storePlayerID = Response.retData.LongToken;
            ClientDataController.Instance.clientLocalData.storePlayerPassword = Response.retData.AccountPwdHashed;
            // Saves the stored values assigned just above, so those assignments must come before
            // this call.
            ClientDataController.Instance.clientLocalData.SetToPlayerPref();
            OverlapUIManager.Instance.GetPanel<OptionsPanel>(EUIPanelType.Panel).SetAllButton();

            string bindingSuccess = Localizer.GetLocalization("UIFacebookBinding", "BindingSuccess");
            OverlapUIManager.Instance.PopupDirectly<OneButtonPopUpPanel>().SetText(bindingSuccess);
        }
        else if (Response.Result == GameOPResultCode.NoAccountOrPasswordError)
        {
            string bindingFail = Localizer.GetLocalization("UIFacebookBinding", "BindingError");
            OverlapUIManager.Instance.PopupDirectly<OneButtonPopUpPanel>().SetText(bindingFail);
        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }
}
