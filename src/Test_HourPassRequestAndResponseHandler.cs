/*
 * Test hook that asks the server to advance time by a number of hours, then shifts local
 * timestamps back to match. On success Handle moves LatestObtainDailyFreeTime, and the start time
 * of each countdown chest, back by the reported hours less 30 seconds. It then refreshes the quest
 * popup, the main panel's chest and counters, and the chest list.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class Test_HourPassRequestAndResponseHandler : TemplateRequestAndResponseHandler<Test_HourPassResponse>
{
    public int hour;
    public Test_HourPassRequestAndResponseHandler(int hour, Action<Test_HourPassResponse> callback = null) : base(callback)
    {
        this.hour = hour;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.Test_HourPassOperation; }
    }

    public override void Send()
    {
        var getTestRequest = new Test_HourPassRequest(hour);
        DorvimexPhotonClient.Instance.SendRequest(getTestRequest);
    }

    public override void Handle(Test_HourPassResponse Response)
    {
        if (Response.result.IsGeneralSuccsess())
        {
            PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;

            // Uses the response's hour, not the field. For 2 hours deltaTime is 2:00:00 minus
            // 0:00:30 = 1:59:30. For 0 hours it is -0:00:30, which moves the times forward 30
            // seconds.
            TimeSpan deltaTime = new TimeSpan(Response.hour, 0, 0);
            deltaTime -= new TimeSpan(0, 0, 30);
            // MinValue is left as is, which also keeps the subtraction from going below
            // DateTime.MinValue, where DateTime throws ArgumentOutOfRangeException.
            if (playerData.playerDBEntity.LatestObtainDailyFreeTime!= DateTime.MinValue)
            {
                playerData.playerDBEntity.LatestObtainDailyFreeTime -= deltaTime;
            }
            foreach (ChestDBEntity item in playerData.playerChest.Values)
            {
                // Only chests in Cycle_Countdown are shifted; all others keep their start time.
                if (item.ActiveStatus == EChestActiveStatus.Cycle_Countdown)
                {
                    item.ChestStartTime -= deltaTime;
                }
            }


            OverlapUIManager.Instance.GetPanel<MainQuestPanel>(EUIPanelType.Popup).Init();
            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).crownChestInMain.Refresh();
            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdateFinishQuestsCount();
            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdateCardLevelUpCount();
            OverlapUIManager.Instance.GetPanel<MainChestPanel>(EUIPanelType.Popup).UpdateChestList();
        }
        else
        {
            this.ErrorHandle(Response.result);
        }
    }
}
