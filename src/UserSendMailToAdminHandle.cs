/*
 * Sends the player's written content in a UserSendMailToAdminRequest, with no local check. On
 * success, Handle shows a one-button popup with localized success text, and that button closes the
 * mail-writing panel. Failures go to ErrorHandle.
 */
using UnityEngine;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class UserSendMailToAdminRequestResponseHandler : TemplateRequestAndResponseHandler<UserSendMailToAdminResponse>
{ 
    private string content;

    public UserSendMailToAdminRequestResponseHandler(string content, System.Action<UserSendMailToAdminResponse> callback = null) 
        : base (callback)
    {
        this.content = content;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.UserSendMailToAdminOperation; }
    }

    public override void Send()
    {
        var req = new UserSendMailToAdminRequest(content);
        DorvimexPhotonClient.Instance.SendRequest(req);
    }

    public override void Handle(UserSendMailToAdminResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            var panel = OverlapUIManager.Instance.GetPanel<OneButtonPopUpPanel>(EUIPanelType.Popup);
            // The delegate is set before the popup is shown, so pressing its button also closes
            // SendMailToServerPanel.
            panel.ButtonDel = () =>
            {
                OverlapUIManager.Instance.ClosePopupDirectly<SendMailToServerPanel>();
            };

            // Text is looked up in the localization table by section and key.
            var text = Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization("UISendMailToServerPanel", "SendSuccess");
            panel.SetText(text);
            OverlapUIManager.Instance.PopupDirectly<OneButtonPopUpPanel>();
        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }

}
