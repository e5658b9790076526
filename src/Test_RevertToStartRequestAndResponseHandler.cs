/*
 * Test hook that asks the server to revert the player's data, then rebuilds it locally. On success
 * Handle always clears cards and chests. For revertType 0 it also clears the deck and runs
 * NewPlayerDataGOP_Starting; for 1 it runs NewPlayerDataGOP_Standard. The player bar, main panel
 * and card deck panel are refreshed afterwards.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class Test_RevertToStartRequestAndResponseHandler : TemplateRequestAndResponseHandler<Test_RevertToStartResponse>
{
    public int revertType;
    public Test_RevertToStartRequestAndResponseHandler(int revertType, Action<Test_RevertToStartResponse> callback = null) : base(callback)
    {
        this.revertType = revertType;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.Test_RevertToStartOperation; }
    }

    public override void Send()
    {
        var getTestRequest = new Test_RevertToStartRequest(revertType);
        DorvimexPhotonClient.Instance.SendRequest(getTestRequest);
    }

    public override void Handle(Test_RevertToStartResponse Response)
    {
        if (Response.result.IsGeneralSuccsess())
        {
            var playerData = ClientDataController.Instance.fromServerData.playerData;
            playerData.playerCard.Clear();
            playerData.playerChest.Clear();
            
            // The branch follows the type echoed in the response, not the field. Any value other
            // than 0 or 1 leaves cards and chests empty with no GOP run.
            if (Response.revertType == 0)
            {
                // Only type 0 clears the deck; type 1 keeps the existing decks.
                playerData.playerDeck.Clear();
                NewPlayerDataGOP_Starting startingGOP = new NewPlayerDataGOP_Starting();
                startingGOP.execute(playerData);
            }
            else if (Response.revertType == 1)
            {
                NewPlayerDataGOP_Standard standardGOP = new NewPlayerDataGOP_Standard();
                standardGOP.execute(playerData);
            }
            OverlapUIManager.Instance.GetPanel<NewPlayerDataBarPanel>(EUIPanelType.Bar).UpdatePlayerInfo();
            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdatePlayerData();
            OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).UpdateCardInfo();
        }
        else
        {
            this.ErrorHandle(Response.result);
        }
    }
}
