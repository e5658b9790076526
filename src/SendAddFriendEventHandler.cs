/*
 * Records an incoming friend request as a pending entry and redraws the social panel's pending
 * list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using FenleLin;
using Dorvimex.Game.EntityData;




public class SendAddFriendEventHandler : TemplateEventHandler<SendAddFriendEvent>
{


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.SendAddFriendEvent; }
    }


    public override void Handle(SendAddFriendEvent Event)
    {
        // The event's NewFriendID is the sender and the local player is the receiver.
        PendingFriendDBEntity pendingFriendDBEntity = new PendingFriendDBEntity()
        {
            SendPlayer = Event.NewFriendID,
            ReceivePlayer = ClientDataController.Instance.fromServerData.playerData.loginData.PlayerKey
        };

        // Keyed by the sender's ID, taken from the entity just built.
        ClientDataController.Instance.fromServerData.playerData.pendingFriend.Add(pendingFriendDBEntity.SendPlayer, pendingFriendDBEntity);
        OverlapUIManager.Instance.GetPanel<SocialPanel>(EUIPanelType.Panel).UpdatePendingFriendList();
    }


}
