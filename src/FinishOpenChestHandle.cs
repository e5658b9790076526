/*
 * Finishes opening a chest and chains into the next one. Send checks FinishOpenChestGOP locally
 * and, if allowed, sends the chest ID together with the player's selection for it. On success,
 * Handle applies the GOP and the server's reward to the cached player data and updates player
 * stats. It then looks for another chest still marked IsOpening: if one exists it requests opening
 * that chest, and otherwise it closes the reward popup and refreshes the main panel.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using UnityEngine;

public class FinishOpenChestRequestAndResponseHandler : TemplateRequestAndResponseHandler<FinishOpenChestResponse>
{
	private int chestID;

    /// <summary>
    /// Only forwarded in the request; the local check and execute never see it.
    /// </summary>
    private PlayerSeleteOrChangeForChest selectionForChest;

    private FinishOpenChestGOP nowGOP;

    public FinishOpenChestRequestAndResponseHandler(int chestID, PlayerSeleteOrChangeForChest selectionForChest, System.Action<FinishOpenChestResponse> callback = null) 
        : base(callback)
    {
		this.chestID = chestID;
        this.selectionForChest = selectionForChest;
	}

    public override PhotonOperationCode Code {
        get { return PhotonOperationCode.FinishOpenChestOperation; }
    }

    public override void Send()
    {
        nowGOP = new FinishOpenChestGOP(chestID);
        var check = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if (check.IsGeneralSuccsess())
        {
            var req = new FinishOpenChestRequest(chestID, selectionForChest);
            DorvimexPhotonClient.Instance.SendRequest(req);
        }
        else {
            ErrorHandle(check);
        }
    }

    public override void Handle(FinishOpenChestResponse Response) {
        if (Response.Result.IsGeneralSuccsess())
        {
            // Not null-checked, so this relies on Send having created nowGOP; the chest's own GOP
            // runs before the server-sent reward is applied to the same cached data.
            nowGOP.execute(ClientDataController.Instance.fromServerData.playerData);
            var applyRewardGOP = new ApplyFinalRewardGOP(Response.rewardData);
            var resultCode = applyRewardGOP.execute(ClientDataController.Instance.fromServerData.playerData);

            ConnectionController.Instance.UpdatePlayerStat();

            // Stays true only if no chest in the cache is in the IsOpening state. The loop clears
            // it on the first such chest and stops, so at most one follow-up open request is sent
            // per reply. Example: with chests 3 and 8 both IsOpening, only the one enumerated
            // first from playerChest.Values gets a request.
            var openOtherChest = true;

            foreach (var c in ClientDataController.Instance.fromServerData.playerData.playerChest.Values)
            {
                if (c.ActiveStatus == EChestActiveStatus.IsOpening)
                {
                    ConnectionController.Instance.SendOpenChestRequest(c.Key);

                    openOtherChest = false;
                    break;
                }
            }

            // Reached only when no chest is opening, so the popup close and panel update happen at
            // the end of a chain of openings rather than after each one.
            if (openOtherChest)
            {
                OverlapUIManager.Instance.ClosePopupDirectly<GetRewardPanel>();
                OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdateCardLevelUpCount();
                connectionController.RunAction();
            }
        }
        else {
            ErrorHandle(Response.Result);
        }
    }
}
