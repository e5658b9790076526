/*
 * Test hook that asks the server to advance a day. On success Handle adds the returned diamondGain
 * to the account and resets LatestObtainDailyFreeTime. It then refreshes the quest popup, player
 * bar and main panel.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class Test_DayPassRequestAndResponseHandler : TemplateRequestAndResponseHandler<Test_DayPassResponse>
{
    public Test_DayPassRequestAndResponseHandler(Action<Test_DayPassResponse> callback = null) : base(callback)
    {

    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.Test_DayPassOperation; }
    }

    public override void Send()
    {
        var getTestRequest = new Test_DayPassRequest(1);
        DorvimexPhotonClient.Instance.SendRequest(getTestRequest);
    }

    public override void Handle(Test_DayPassResponse Response)
    {
        if (Response.result.IsGeneralSuccsess())
        {
            ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountDiamond += Response.diamondGain;
            // DateTime.MinValue is the value the hour-pass test handler skips when it shifts times
            // back.
            ClientDataController.Instance.fromServerData.playerData.playerDBEntity.LatestObtainDailyFreeTime = DateTime.MinValue;

            OverlapUIManager.Instance.GetPanel<MainQuestPanel>(EUIPanelType.Popup).Init();
            OverlapUIManager.Instance.GetPanel<NewPlayerDataBarPanel>(EUIPanelType.Bar).UpdatePlayerInfo();
            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdatePlayerData();
        }
        else
        {
            this.ErrorHandle(Response.result);
        }
    }
}
