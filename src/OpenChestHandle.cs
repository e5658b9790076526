/*
 * Opens a chest by ID. Send checks OpenChestGOP against the cached player data and sends the
 * request only when the check passes; otherwise it passes the check's code to ErrorHandle. A
 * successful reply applies the GOP locally, refreshes the chest list and shows the reply's rewards
 * in the reward popup.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using UnityEngine;

public class OpenChestRequestAndResponseHandler : TemplateRequestAndResponseHandler<OpenChestResponse>
{
    private int chestID;

    /// <summary>
    /// Built in Send; if it is null, Handle does nothing locally on success.
    /// </summary>
    private OpenChestGOP nowGOP;

    public OpenChestRequestAndResponseHandler(int chestID, System.Action<OpenChestResponse> callback = null)
        : base (callback)
    {
        this.chestID = chestID;
    }

    public override PhotonOperationCode Code {
        get { return PhotonOperationCode.OpenChestOperation; }
    }

    public override void Send()
    {
        nowGOP = new OpenChestGOP(chestID);
        var check = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);

        if (check.IsGeneralSuccsess())
        {
            var req = new OpenChestRequest(chestID);
            DorvimexPhotonClient.Instance.SendRequest(req);
        }
        else {
            ErrorHandle(check);
        }
    }
    public override void Handle(OpenChestResponse Response) {
        if (Response.Result.IsGeneralSuccsess())
        {
            if (nowGOP != null) {
                var player = ClientDataController.Instance.fromServerData.playerData;

                nowGOP.execute(player);

                ConnectionController.Instance.UpdateChestList();

                // Data is set on the popup before PopupDirectly shows it.
                OverlapUIManager.Instance.GetPanel<GetRewardPanel>(EUIPanelType.Popup).InitData(Response.rewardData);
                OverlapUIManager.Instance.PopupDirectly<GetRewardPanel>();    
            }
        }
        else {
            ErrorHandle(Response.Result);
        }
    }
}
