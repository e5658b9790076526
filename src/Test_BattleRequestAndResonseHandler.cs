/*
 * Test hook that asks the server to simulate a battle with the chosen deck and a forced outcome,
 * then mirrors the result locally. On success Handle updates player data in order: a normal winner
 * chest advances the chest cycle and is stored, ELO is replaced, and mission progress is added and
 * absorbed. It then applies the final reward GOP and refreshes three UI panels.
 */
using System;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class Test_BattleRequestAndResonseHandler : TemplateRequestAndResponseHandler<Test_BattleResponse>
{
    int deckIndex;
    bool isWin;

    public Test_BattleRequestAndResonseHandler(int deckIndex, bool isWin, Action<Test_BattleResponse> callback = null) : base(callback)
    {
        this.deckIndex = deckIndex;
        this.isWin = isWin;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.Test_BattleOperation; }
    }

    public override void Send()
    {
        // The request takes isWin first and deckIndex second, the reverse of the constructor's
        // order.
        var getTestRequest = new Test_BattleRequest(isWin, deckIndex);
        DorvimexPhotonClient.Instance.SendRequest(getTestRequest);
    }

    public override void Handle(Test_BattleResponse Response)
    {
        if (Response.result.IsGeneralSuccsess())
        {
            
            PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
            if (Response.chestStatus == EAfterBattleChestStatus.WinnerChest_Normal)
            {
                playerData.playerDBEntity.ChestCycleIndex++;
                playerData.playerChest.Add(Response.chest.Key, Response.chest);
            }
            playerData.playerDBEntity.ELO = Response.afterElo;

            foreach (var item in Response.missions)
            {
                // Each entry's fields are passed in the order item1, item3, item2, so its third
                // value becomes the second argument.
                playerData.missionController.AddMissionProgress(item.item1, item.item3, item.item2);
            }
            // Absorbed only after every entry's progress has been added.
            playerData.missionController.AbsorbAllMissionProgress();

            var final = new ApplyFinalRewardGOP(Response.final);
            final.execute(playerData);

            OverlapUIManager.Instance.GetPanel<NewPlayerDataBarPanel>(EUIPanelType.Bar).UpdatePlayerInfo();
            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdatePlayerData();
            OverlapUIManager.Instance.GetPanel<NewMatchMakingPanel>(EUIPanelType.Panel).RefreshArenaRecord();
        }
        else
        {
            this.ErrorHandle(Response.result);
        }
    }
}
