/*
 * Stores the friend statuses sent when a friend invite is answered and redraws the social panel's
 * friend list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using FenleLin;




public class ReplyFriendInviteEventHandler : TemplateEventHandler<ReplyFriendInviteEvent>
{


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.PlayerAcceptFriendEvent; }
    }


    public override void Handle(ReplyFriendInviteEvent Event)
    {
        // Stored as received, without the null check that GetFriendListEventHandler does.
        ClientDataController.Instance.fromServerData.playerData.friendStatus = Event.friendStatus;
        OverlapUIManager.Instance.GetPanel<SocialPanel>(EUIPanelType.Panel).UpdateFriendList();
    }


}
