/*
 * Bottom navigation bar that maps button numbers to main panels shown through OverlapUIManager,
 * and forwards settings and logout clicks.
 */
using Dorvimex.Core;
using Dorvimex.Game;
using UnityEngine;
using UnityEngine.UI;

public class NewBottomBar : MonoBehaviour {
    /// <summary>
    /// Member names must match panel class names: OverlapUIManager parses type names against this
    /// enum to clear its stacks and to fetch or delete the main panels.
    /// </summary>
    public enum NewMainPanels {
        ShopPanel,
        NewCardDeckPanel,
        MainPanel,
        SocialPanel
    }

    public RectTransform buttons;

    /// <summary>
    /// panelNum is not the enum's value: 1 and 2 both show NewCardDeckPanel, with 2 then calling
    /// ShowCharPage(0, true); 3 is MainPanel, 4 SocialPanel, and any other number shows the
    /// coming-soon message.
    /// </summary>
    public void ChangeMainPanel(int panelNum) {
        switch (panelNum) {
            case 1:
                OverlapUIManager.Instance.ShowPanel<NewCardDeckPanel>();
                break;
            case 2:
                OverlapUIManager.Instance.ShowPanel<NewCardDeckPanel>();

                NewCardDeckPanel.Instance.ShowCharPage(0, true);
                break;
            case 3:
                OverlapUIManager.Instance.ShowPanel<MainPanel>();
                break;
            case 4:
                OverlapUIManager.Instance.ShowPanel<SocialPanel>();
                break;
            default:
                OverlapUIManager.Instance.ShowNotFinishPanel();
                Debug.Log("change page error!");
                break;
        }
    }

    public void OnClick_Setting() {
        OverlapUIManager.Instance.Popup<OptionsPanel>();
    }

    public void OnClick_LogOut()
    {
        ConnectionController.Instance.SendLogoutRequest();
    }

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }
}
