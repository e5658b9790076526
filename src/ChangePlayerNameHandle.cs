/*
 * Renames the player. Send posts the requested name with no local check. On a successful reply,
 * Handle writes that name into the cached player entity and refreshes the panels that show it. The
 * cached name changes only after the server confirms, so a rejected rename leaves it untouched and
 * goes to ErrorHandle.
 */
using UnityEngine;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class ChangePlayerNameRequestAndResponseHandler : TemplateRequestAndResponseHandler<ChangePlayerNameResponse> {

    /// <summary>
    /// Name kept from construction; Handle writes this value, not anything from the response, into
    /// the cache.
    /// </summary>
    private string nameToChange;

    public ChangePlayerNameRequestAndResponseHandler(string nameToChange, System.Action<ChangePlayerNameResponse> callback = null) 
        : base(callback)
    {
        this.nameToChange = nameToChange;       
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.ChangePlayerNameOperation; }
    }

    public override void Send()
    {
        var req = new ChangePlayerNameRequest(nameToChange);
        DorvimexPhotonClient.Instance.SendRequest(req);
    }

    public override void Handle(ChangePlayerNameResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountName = nameToChange;
            // Cleared so the cached entity records that the first rename has been used.
            ClientDataController.Instance.fromServerData.playerData.playerDBEntity.IsFirstTimeToChangeName = false;

            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdatePlayerData();
            OverlapUIManager.Instance.GetPanel<PlayerInfoPanel>(EUIPanelType.Popup).UpdatePlayerData();
        }
        else {
            ErrorHandle(Response.Result);
        }
    }
}
