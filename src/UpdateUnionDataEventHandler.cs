/*
 * Replaces the cached union data with the server's and redraws the social panel's main union view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using FenleLin;
using Dorvimex.Game.Entity;




public class UpdateUnionDataEventHandler : TemplateEventHandler<UpdateUnionDataEvent>
{


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.UpdateUnionDataEvent; }
    }


    public override void Handle(UpdateUnionDataEvent Event)
    {
        // A missing value becomes an empty UnionData, so the cache never holds null.
        if (Event.unionData == null)
        {
            Event.unionData = new UnionData();
        }
        ClientDataController.Instance.fromServerData.playerData.playerUnion = Event.unionData;
        OverlapUIManager.Instance.GetPanel<SocialPanel>(EUIPanelType.Panel).UpdateMainUnionPanel();
    }


}
