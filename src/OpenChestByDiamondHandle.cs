/*
 * Opens a chest immediately by paying diamonds. Send validates with OpenChestByDiamondGOP and
 * sends only if the check passes. On success, Handle applies the GOP to the cached player data,
 * cancels chest-unlock notifications, refreshes the chest list and shows the server's rewards in
 * the reward popup.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using UnityEngine;

public class OpenChestByDiamondRequestAndResponseHandler : TemplateRequestAndResponseHandler<OpenChestByDiamondResponse> {
    private int chestID;

    private OpenChestByDiamondGOP nowGOP;

    public OpenChestByDiamondRequestAndResponseHandler(int chestID, System.Action<OpenChestByDiamondResponse> callback = null) 
        : base(callback)
    {
        this.chestID = chestID;
    }

    public override PhotonOperationCode Code {
        get { return PhotonOperationCode.OpenChestByDiamondOperation; }
    }

    public override void Send()
    {
        nowGOP = new OpenChestByDiamondGOP(chestID);
        var check = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);

        if (check.IsGeneralSuccsess())
        {
            var req = new OpenChestByDiamondRequest(chestID);
            DorvimexPhotonClient.Instance.SendRequest(req);
        }
        else {
            ErrorHandle(check);
        }
    }
    public override void Handle(OpenChestByDiamondResponse Response) {

        if (Response.Result.IsGeneralSuccsess())
        {
            if (nowGOP != null) {
                var player = ClientDataController.Instance.fromServerData.playerData;
                nowGOP.execute(player);
                nowGOP = null;

                // The countdown handler schedules a ChestUnlocked notification when a chest starts
                // unlocking; opening the chest now makes such a pending reminder stale, so all
                // notifications of that type are removed.
                NotificationManager.Instance.UnscheduleAllByType(NotificationType.ChestUnlocked);

                ConnectionController.Instance.UpdateChestList();

                // Reward data is loaded into the panel before it pops up, so it opens showing this
                // reply's rewards.
                OverlapUIManager.Instance.GetPanel<GetRewardPanel>(EUIPanelType.Popup).InitData(Response.rewardData);
                OverlapUIManager.Instance.PopupDirectly<GetRewardPanel>();
            }
        }
        else {
            ErrorHandle(Response.Result);
        }
    }
}
