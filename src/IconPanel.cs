/*
 * Shows three rule icons for a card (distance, area and target) and opens a description popup when
 * one is clicked. SetIcon looks up each rule's table row and stores it with its number, then loads
 * each icon with a fallback sprite on failure and writes the distance and area numbers.
 * OnClick_Icon reads those stored rows, so SetIcon must be called before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using FenleLin;

public class IconPanel : MonoBehaviour 
{
    public Image distanceImage;
    public Image areaImage;
    public Image targetImage;
    public Text distanceText;
    public Text areaText;

    public RectTransform iconInfo;

    CardRuleExcelEntity distanceExcel;
    CardRuleExcelEntity areaExcel;
    CardRuleExcelEntity targetExcel;

    EDistanceRule disRule;
    EDistanceRule areaRule;
    EBattleTargetType targetType;
    int disDis;
    int areaDis;

    public void SetIcon(EDistanceRule disRule, int disDis, EDistanceRule areaRule, 
        int areaDis, EBattleTargetType targetType)
    {
        distanceExcel = CardRuleExcelManager.Instance.GetDistanceExcel(disRule);
        areaExcel = CardRuleExcelManager.Instance.GetAreaExcel(areaRule);
        targetExcel = CardRuleExcelManager.Instance.GetTargetExcel(targetType);
        this.disRule = disRule;
        this.areaRule = areaRule;
        this.targetType = targetType;
        this.disDis = disDis;
        this.areaDis = areaDis;

        string disPic = distanceExcel.pic;
        string areaPic = areaExcel.pic;
        string targetPic = targetExcel.pic;

        // Each load has its own try, so a missing picture does not stop the others; a fixed
        // default sprite replaces it.
        try
        {
            distanceImage.sprite = StaticDataGetter.LoadCardInfoIconImage(disPic);
        }
        catch
        {
            DorvimexLogger.LogError("No Image:" + disPic);
            distanceImage.sprite = StaticDataGetter.LoadCardInfoIconImage("DistanceRectangleDistance");
        }

        try
        {
            areaImage.sprite = StaticDataGetter.LoadCardInfoIconImage(areaPic);
        }
        catch
        {
            DorvimexLogger.LogError("No Image:" + areaPic);
            areaImage.sprite = StaticDataGetter.LoadCardInfoIconImage("AreaRectangleDistance");
        }

        try
        {
            targetImage.sprite = StaticDataGetter.LoadCardInfoIconImage(targetPic);
        }
        catch
        {
            DorvimexLogger.LogError("No Image:" + targetPic);
            targetImage.sprite = StaticDataGetter.LoadCardInfoIconImage("AnyPlayer");
        }

        // A zero leaves the text blank; for example, disDis 3 shows "3" and disDis 0 shows
        // nothing.
        distanceText.text = (disDis != 0) ? disDis.ToString() : string.Empty;
        areaText.text = (areaDis != 0) ? areaDis.ToString() : string.Empty;
    }

    public void OnClick_Icon(int i)
    {
        DescriptionPopup popup = OverlapUIManager.Instance.GetPanel<DescriptionPopup>(EUIPanelType.Popup);

        string displayString = string.Empty;
        // i selects 0 for distance, 1 for area and 2 for target; any other value opens the popup
        // with an empty string.
        switch(i)
        {
            case 0:
                // The text is the rule's meta label, a colon and a newline, then its description
                // with the stored number. The target rule takes no number.
                displayString += distanceExcel.GetRuleMetaString() + ":\n";
                displayString += distanceExcel.GetDisplayString(disDis);
                break;
            case 1:
                displayString += areaExcel.GetRuleMetaString() + ":\n";
                displayString += areaExcel.GetDisplayString(areaDis);
                break;
            case 2:
                displayString += targetExcel.GetRuleMetaString() + ":\n";
                displayString += targetExcel.GetDisplayString();
                break;
        }

        // The popup is filled and anchored to iconInfo before it is shown.
        popup.Init(iconInfo, displayString);
        OverlapUIManager.Instance.PopupDirectly<DescriptionPopup>(null, true);
    }
}
