/*
 * Changes the player's portrait. Send posts the chosen portrait ID without a local check. Once the
 * server reports success, Handle copies that ID into the cached player entity and refreshes the
 * main panel and the player info popup. Any failure code goes to ErrorHandle, and the cache keeps
 * the old portrait.
 */
using UnityEngine;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class ChangePlayerPortraitRequestAndResponseHandler : TemplateRequestAndResponseHandler<ChangePlayerPortraitResponse> {

    private int portraitToChange;

    public ChangePlayerPortraitRequestAndResponseHandler(int portraitToChange, System.Action<ChangePlayerPortraitResponse> callback = null) 
        : base(callback)
    {
        this.portraitToChange = portraitToChange;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.ChangePlayerPortraitOperation; }
    }

    public override void Send()
    {
        var req = new ChangePlayerPortraitRequest(portraitToChange);
        DorvimexPhotonClient.Instance.SendRequest(req);
    }

    public override void Handle(ChangePlayerPortraitResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            // The stored ID comes from the constructor argument; no portrait value is read from
            // the response.
            ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PortraitID = portraitToChange;

            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdatePlayerData();
             OverlapUIManager.Instance.GetPanel<PlayerInfoPanel>(EUIPanelType.Popup).UpdatePlayerData();

        }
        else {
            ErrorHandle(Response.Result);
        }
    }
}
