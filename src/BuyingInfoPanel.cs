using UnityEngine;
using UnityEngine.UI;

public class BuyingInfoPanel : UIPopupBase {
    public GameObject item;
    public Button confirmBtn;
    public Button cancelBtn;

    public void ConfirmBuying () {
        // Opens the success popup on top; this method does not close the info panel itself.
        OverlapUIManager.Instance.Popup<BuyingSuccessPanel>();
	}
	
	public void CancelBuying () {
        OverlapUIManager.Instance.ClosePopup<BuyingInfoPanel>();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
