/*
 * Starts the unlock countdown on a chest. Send checks StartCountDownGOP against the cached player
 * data and sends the request only if the check passes. On success, Handle executes the GOP and
 * refreshes the chest list. It then replaces any chest-unlock notification with a new one timed
 * from the chest's required time and titled with its name.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using UnityEngine;

public class ChestStartCountDownRequestAndResponseHandler : TemplateRequestAndResponseHandler<ChestStartCountDownResponse>
{
	private int chestID;

    private StartCountDownGOP nowGOP;

    public ChestStartCountDownRequestAndResponseHandler(int chestID, System.Action<ChestStartCountDownResponse> callback = null) 
        : base(callback)
    {
		this.chestID = chestID;
	}

    public override PhotonOperationCode Code {
        get { return PhotonOperationCode.ChestStartCountDownOperation; }
    }

    public override void Send()
    {
        nowGOP = new StartCountDownGOP(chestID);
        var check = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);

        if (check.IsGeneralSuccsess())
        {
            var req = new ChestStartCountDownRequest(chestID);
            DorvimexPhotonClient.Instance.SendRequest(req);
        }
        else {
            ErrorHandle(check);
        }
    }

    public override void Handle(ChestStartCountDownResponse Response) {

        if (Response.Result.IsGeneralSuccsess())
        {
            if (nowGOP != null) {
                nowGOP.execute(ClientDataController.Instance.fromServerData.playerData);

                ConnectionController.Instance.UpdateChestList();

                // Existing ChestUnlocked notifications are removed first, so an earlier chest's
                // reminder does not stay scheduled alongside this one.
                NotificationManager.Instance.UnscheduleAllByType(NotificationType.ChestUnlocked);
                NotificationManager.Instance.Add(GameDefinitions.Instance.NOTIFICATION_ID_CHESTUNLOCKED, nowGOP.chestToOpen.mainExcel.requireTime, nowGOP.chestToOpen.mainExcel.chestName + " ", string.Empty);
                // Cleared only after chestToOpen has been read for the notification; clearing it
                // earlier would leave nothing to read.
                nowGOP = null;
            }
        }
        else {
            ErrorHandle(Response.Result);
        }
    }
}
