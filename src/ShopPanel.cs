using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : UIPanelBase {
    //just to test
    public void TestBuyPoint() {
        // Both test entries open the same BuyingInfoPanel, and neither passes any item data to it.
        OverlapUIManager.Instance.Popup<BuyingInfoPanel>();
    }
    public void TestBuyCard()
    {
        OverlapUIManager.Instance.Popup<BuyingInfoPanel>();
    }

    // Use this for initialization
    void Start () {
		
    }
	
    // Update is called once per frame
    void Update () {
		
    }
}
