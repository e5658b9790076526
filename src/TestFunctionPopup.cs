/// <summary>
/// The debug popup behind MainPanel's test button (shown only when GameDefinitions.AI_TEST_IS_ON): each button sends
/// one of the test operations, whose handlers change the player's data and refresh the lobby.
/// </summary>
public class TestFunctionPopup : UIPopupBase
{
    public void OnClick_DayPass()
    {
        // Each handler registers itself with ConnectionController when constructed, so creating it
        // and calling Send is enough.
        new Test_DayPassRequestAndResponseHandler().Send();
    }

    public void OnClick_HourPass(int hour)
    {
        new Test_HourPassRequestAndResponseHandler(hour).Send();
    }

    public void OnClick_RevertToStart(int revertType)
    {
        new Test_RevertToStartRequestAndResponseHandler(revertType).Send();
    }

    public void OnClick_SendSomeMail()
    {
        new Test_SendSomeMailRequestAndResponseHandler().Send();
    }

    public void OnClick_TestBattle(bool isWin)
    {
        // The test battle always uses the player's last used deck.
        int deckKey = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.LastUsedDeckID;
        new Test_BattleRequestAndResonseHandler(deckKey, isWin).Send();
    }

    public void OnClick_Close()
    {
        OverlapUIManager.Instance.ClosePopup<TestFunctionPopup>();
    }
}
