/*
 * Fills one wonder row with its name, icon and a description built for the given power, then makes
 * the row visible. An icon load failure is only logged, so the text is still set and the row still
 * shown.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class SingleWonderInfoPanel : MonoBehaviour
{
    public static readonly string no_breaking_space = "\u00A0";

    public Image bg;
    public Image leftImage;
    public Text titleText;
    public Text valueText;

    /// <summary>
    /// Lazily fetched and cached on first access.
    /// </summary>
    private RectTransform m_SelfRectTransfrom;
    public RectTransform SelfRectTransfrom
    {
        get
        {
            if (m_SelfRectTransfrom == null)
            {
                m_SelfRectTransfrom = GetComponent<RectTransform>();
            }
            return m_SelfRectTransfrom;
        }
    }

    public void SetInfo(WonderExcelEntity wonderExcel,int power)
    {
        titleText.text = wonderExcel.wonderName;

        try
        {
            leftImage.sprite = StaticDataGetter.LoadWonderIcon(wonderExcel.iconName);
        }
        catch
        {
            UnityEngine.Debug.LogError("LoadAttrIconSprite Error!");
        }

        valueText.text = wonderExcel.GetInfoDescWithPower(power);         
        this.gameObject.SetActive(true);
    }
}
