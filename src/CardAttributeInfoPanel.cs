/*
 * Fills the popup for one attribute from two localization categories and an optional icon, then
 * hands closing back to whoever opened it. PreInit sets the title, the text and the icon, and
 * keeps the close callback. OnClick_Close and a background click both run that callback once. When
 * there is no callback, they close the popup through OverlapUIManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.SevenSouls.Utilities.Localization;

/// <summary>
/// Explains a card attribute marked with an info index (the "{index}" part of a parameter name),
/// opened by the attribute's info button through InfoPopupManager.
/// Title: AttrNameCategory[index]; text: AttrInfoCategory[index], where {0} is the attribute value.
/// </summary>
public class CardAttributeInfoPanel : UIPopupBase
{
    public const string s_AttrNameCategory = "AttrNameCategory";
    public const string s_AttrInfoCategory = "AttrInfoCategory";

    public Text titleText;
    public Text descText;
    public Image iconImage;

    private Action closeCallBack;

    public override bool AutoHideByBlackBackground
    {
        get { return false; }
    }

    public void PreInit(string infoIndex, string value, Action closeCallBack)
    {
        this.closeCallBack = closeCallBack;

        string title = Localizer.GetLocalization(s_AttrNameCategory, infoIndex, false);
        titleText.text = string.IsNullOrEmpty(title) ? infoIndex : title;

        string desc = Localizer.GetLocalization(s_AttrInfoCategory, infoIndex, true);
        // Every {0} in the text is replaced by the value, and null becomes an empty string. For
        // example, value 3 turns "Deals {0} damage" into "Deals 3 damage".
        descText.text = desc.Replace("{0}", value ?? string.Empty);

        AttrNameExtendExcelEntity attrExcel = DataWithIDManager<AttrNameExtendExcelEntity, string>.Instance.GetDataByID(infoIndex);
        bool hasIcon = false;
        if (attrExcel != null && !string.IsNullOrEmpty(attrExcel.iconName))
        {
            try
            {
                iconImage.sprite = StaticDataGetter.LoadAttrIconSprite(attrExcel.iconName);
                hasIcon = true;
            }
            catch (PrefabNotFoundException)
            {
                hasIcon = false;
            }
        }
        iconImage.gameObject.SetActive(hasIcon);
    }

    public override void OnHide_ByBlackBackground()
    {
        base.OnHide_ByBlackBackground();
        OnClick_Close();
    }

    public void OnClick_Close()
    {
        // The callback is cleared before it runs, so a second close goes straight to
        // ClosePopupDirectly.
        Action callBack = closeCallBack;
        closeCallBack = null;
        if (callBack != null)
        {
            callBack();
        }
        else
        {
            OverlapUIManager.Instance.ClosePopupDirectly<CardAttributeInfoPanel>();
        }
    }
}
