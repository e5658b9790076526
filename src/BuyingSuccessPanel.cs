using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup opened by BuyingInfoPanel.ConfirmBuying after a purchase is confirmed.
/// </summary>
public class BuyingSuccessPanel : UIPopupBase {
    public Button confirmBtn;

    public void OK() {

    }

    // Use this for initialization
    void Start () {
		
    }
	
    // Update is called once per frame
    void Update () {
		
    }
}
