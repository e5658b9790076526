/// <summary>
/// The debug popup behind MainPanel's test button (shown only when GameDefinitions.AI_TEST_IS_ON).
/// </summary>
public class TestFunctionPopup : UIPopupBase
{
    public void OnClick_Close()
    {
        OverlapUIManager.Instance.ClosePopup<TestFunctionPopup>();
    }
}
