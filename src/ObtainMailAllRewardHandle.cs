/*
 * Claims every reward in one mail through a Photon request. Send first checks the claim locally
 * against the player data and sends the request only if that check passes. On a successful
 * response, Handle applies the claim to local player data, grants the direct rewards, stores the
 * chest rewards, and asks the mail panel to reveal the rewards step by step. Failures from either
 * stage go to ErrorHandle, which refreshes the mail panel. The nowGOP field is the state carried
 * from Send to Handle.
 */
using UnityEngine;
using Dorvimex.Game.Data;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class ObtainMailAllRewardRequestResponseHandler : TemplateRequestAndResponseHandler<ObtainMailAllRewardResponse>
{
    private int mailKey;

    /// <summary>
    /// Set in Send and cleared after use or on error, so Handle applies the claim locally at most
    /// once per Send.
    /// </summary>
    private GetAllRewardFromSingleMailGOP nowGOP;

    public ObtainMailAllRewardRequestResponseHandler(int mailKey, System.Action<ObtainMailAllRewardResponse> callback = null) 
        : base(callback)
    {
        this.mailKey = mailKey;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.ObtainMailAllRewardOperation; }
    }

    public override void Send()
    {
        nowGOP = new GetAllRewardFromSingleMailGOP(mailKey);
        var check = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);

        if (check.IsGeneralSuccsess())
        {
            var req = new ObtainMailAllRewardRequest(mailKey);
            DorvimexPhotonClient.Instance.SendRequest(req);
        }
        else {
            ErrorHandle(check);
        }
    }

    public override void Handle(ObtainMailAllRewardResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            // When null (Send never ran, or this claim was already handled or failed), the whole
            // success branch is skipped, including the reward grants and the panel update.
            if (nowGOP != null)
            {
                var player = ClientDataController.Instance.fromServerData.playerData;

                nowGOP.execute(player);
                nowGOP = null;

                // Stays -1 when no chest arrives; chests keyed 7 then 9 give 7.
                int chestKey = -1;

                if (Response.directRewards != null)
                {
                    for (int i = 0; i < Response.directRewards.Count; i++)
                    {
                        var directRewardGop = new ApplyFinalRewardGOP(Response.directRewards[i]);
                        directRewardGop.execute(player);
                    }
                }

                if (Response.chestRewards != null)
                {
                    for (int i = 0; i < Response.chestRewards.Count; i++)
                    {
                        // Each chest is stored under its own Key.
                        player.playerChest.Add(Response.chestRewards[i].Key, Response.chestRewards[i]);
                    }

                    if (Response.chestRewards.Count > 0)
                        chestKey = Response.chestRewards[0].Key;
                }

                OverlapUIManager.Instance.GetPanel<MailInfoPanel>(EUIPanelType.Panel).GetRewardsStepBytStep(chestKey);
            }
        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }

    public override void ErrorHandle(Dorvimex.Game.Utilities.GameOPResultCode errorCode)
    {
        base.ErrorHandle(errorCode);
        // Dropping the pending operation keeps a later success response from applying it.
        nowGOP = null;
        OverlapUIManager.Instance.GetPanel<MailInfoPanel>(EUIPanelType.Panel).Refresh();
    }

}
