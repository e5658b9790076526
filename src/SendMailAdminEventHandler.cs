/*
 * Adds a mail pushed by the server to the cached mailbox, keyed by the mail's own Key, and
 * refreshes the mailbox list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using FenleLin;




public class SendMailAdminEventHandler : TemplateEventHandler<SendMailAdminEvent>
{


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.SendMailAdminEvent; }
    }


    public override void Handle(SendMailAdminEvent Event)
    {
        // Add is used rather than an indexer, so the mail's Key is expected to be new.
        ClientDataController.Instance.fromServerData.playerData.playerMail.Add(Event.Mail.Key, Event.Mail);
        OverlapUIManager.Instance.GetPanel<MailBoxPanel>(EUIPanelType.Popup).UpdateMailList();
    }


}
