/*
 * Sends a tutorial cheat code with a skip flag and applies the server's answer locally. On success
 * Handle compares the cheatCode echoed in the response with the FLAG_NAME of each tutorial cheat
 * GOP in turn. The first match builds that GOP and lets it update player data from the response.
 * On every success the player bar, main panel data, main chest list and card deck panel are
 * refreshed.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class TutorialCheatRequestAndResponseHandler : TemplateRequestAndResponseHandler<TutorialCheatResponse>
{
    string cheatCode;
    bool skipFlag;

    public TutorialCheatRequestAndResponseHandler(string cheatCode, bool skipFlag, Action<TutorialCheatResponse> callback = null) : base(callback)
    {
        this.cheatCode = cheatCode;
        this.skipFlag = skipFlag;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.TutorialCheatOperation; }
    }

    public override void Send()
    {
        var request = new TutorialCheatRequest(cheatCode, skipFlag);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(TutorialCheatResponse Response)
    {
        if (Response.result.IsGeneralSuccsess())
        {
            PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
            // Uses Response.cheatCode rather than the sent field. A code that matches no FLAG_NAME
            // applies nothing but still refreshes the panels below.
            if (Response.cheatCode == Tutorial_FinishBattle_CheatGOP.FLAG_NAME)
            {
                // Built with true, as is FinishBattle_2 below; the other cheat GOPs here take no
                // constructor argument.
                var cheatGOP = new Tutorial_FinishBattle_CheatGOP(true);
                cheatGOP.ExecuteFromResponse(playerData, Response);
            }
            else if (Response.cheatCode == Tutorial_FinishEconomic_CheatGOP.FLAG_NAME)
            {
                var cheatGOP = new Tutorial_FinishEconomic_CheatGOP();
                cheatGOP.ExecuteFromResponse(playerData, Response);
            }
            else if (Response.cheatCode == Tutorial_LevelupCard_Before_CheatGOP.FLAG_NAME)
            {
				var cheatGOP = new Tutorial_LevelupCard_Before_CheatGOP();
				cheatGOP.ExecuteFromResponse(playerData, Response);
            }
			else if (Response.cheatCode == Tutorial_FinishEconomic_New_CheatGOP.FLAG_NAME)
			{
                var cheatGOP = new Tutorial_FinishEconomic_New_CheatGOP();
                cheatGOP.ExecuteFromResponse(playerData, Response);
            }
			else if (Response.cheatCode == Tutorial_FinishBattle_2_CheatGOP.FLAG_NAME)
			{
				var cheatGOP = new Tutorial_FinishBattle_2_CheatGOP(true);
				cheatGOP.ExecuteFromResponse(playerData, Response);
            }
            else if (Response.cheatCode == Tutorial_FinishBattle_3_CheatGOP.FLAG_NAME)
            {
                var cheatGOP = new Tutorial_FinishBattle_3_CheatGOP();
                cheatGOP.ExecuteFromResponse(playerData, Response);
            }

            // Runs after whichever branch, or none, has changed player data, so the panels show
            // the resulting state.
            OverlapUIManager.Instance.GetPanel<NewPlayerDataBarPanel>(EUIPanelType.Bar).UpdatePlayerInfo();
            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdatePlayerData();
            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdateChestList();
            OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).UpdateCardInfo();
        }
        else
        {
            this.ErrorHandle(Response.result);
        }
    }
}
