/*
 * Replaces the cached friend statuses with the map the server pushes and redraws the social
 * panel's friend list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using FenleLin;




public class GetFriendListEventHandler : TemplateEventHandler<GetFriendListEvent>
{


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.SendFriendListEvent; }
    }


    public override void Handle(GetFriendListEvent Event)
    {

        DorvimexLogger.Log("FriendListUpdate");

        // A missing map becomes an empty one, so the cache never holds null and an empty list is
        // shown.
        if (Event.friendDic == null)
        {
            Event.friendDic = new Dictionary<string, FriendStatus>();
        }
        // The old map is emptied before being swapped out, so any other code still holding that
        // same instance also sees it empty.
        ClientDataController.Instance.fromServerData.playerData.friendStatus.Clear();
        ClientDataController.Instance.fromServerData.playerData.friendStatus = Event.friendDic;


        OverlapUIManager.Instance.GetPanel<SocialPanel>(EUIPanelType.Panel).UpdateFriendList();

    }


}
