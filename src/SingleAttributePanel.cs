/*
 * Fills one attribute row of a card panel: a title, an icon and a value with prefix and suffix,
 * all from the AttrNameExtendExcelEntity keyed by the attribute name. It also sets a striped
 * background and an optional level-up difference with a flash highlight. An info button reports
 * the row's info key and value to a stored callback. Layout helpers copy child anchors, offsets
 * and text settings back from a prefab, and add a background copy of the left icon.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class SingleAttributePanel : MonoBehaviour
{
    /// <summary>
    /// Replaces spaces in the value text so the label does not wrap at them.
    /// </summary>
    public static readonly string no_breaking_space = "\u00A0";

    public Image bg;
    public Image leftImage;
    public Image barFlash;
    public Text titleText;
    public Text valueText;
    public Text LevelUpAttributeValueText;
    public bool canLvUp;
    float flashTime;
    public GameObject infoButton;
    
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

    private System.Action<string, string> infoButtonCallBack;
    private CardAttributeText attributeText;

    public float barFlashSpeed = 1.5f;
    public float barFlashInterval = 1f;

    /// <summary>
    /// Resets the level-up state and the flash on each call, so a reused row drops what an earlier
    /// card set.
    /// </summary>
    public void SetAttribute(CardAttributeText cardAttribute, int index, bool showInfoButton = false)
    {
        attributeText = cardAttribute;
        var attrNameEntity = Dorvimex.Core.Data.DataWithIDManager<AttrNameExtendExcelEntity, string>.Instance.GetDataByID(cardAttribute.name);
        this.canLvUp = false;
        this.barFlash.gameObject.SetActive(false);

            // Stripes by index modulo 4: rows 0, 3, 4 and 7 are white; rows 1, 2, 5 and 6 are
            // gray.
            if (index %4 == 0|| index %4 == 3)
        {
            bg.color = Color.white;
        }
        else
        {
            bg.color = new Color32(212,212,212,255);
        }
        

        titleText.text = attrNameEntity.GetMetaName;

        string res = attrNameEntity.prefix + cardAttribute.value + attrNameEntity.suffix;
        // Every space, including any in the prefix or suffix, becomes a non-breaking one.
        res = res.Replace(" ", no_breaking_space);
        valueText.text = res;
        LevelUpAttributeValueText.text = string.Empty;

        // A failed icon load only logs an error, leaving the row's previous sprite in place.
        try
        {
            leftImage.sprite = StaticDataGetter.LoadAttrIconSprite(attrNameEntity.iconName);
        }
        catch
        {
            UnityEngine.Debug.LogError("LoadAttrIconSprite Error!");
        }
        if(infoButton!=null)
        {
            // The button shows only when the caller asks for it and the attribute name carried an
            // info key.
            infoButton.SetActive(showInfoButton && cardAttribute.hasInfo);
        }
    }

    /// <summary>
    /// A positive or negative difference shows as "+2" or "-2" with a green-tinted background and
    /// the flash. Zero clears the text, hides the flash and leaves the background as SetAttribute
    /// set it.
    /// </summary>
    public void SetLevelUpAttribute(float diff)
    {
        this.canLvUp = diff != 0;
        barFlash.gameObject.SetActive(canLvUp);

        if (diff > 0)
        {
            LevelUpAttributeValueText.color = new Color32(100, 255, 6, 255);
            LevelUpAttributeValueText.text = string.Format("+{0}", diff.ToString());
            bg.color = new Color32(143                , 210, 84, 255);
        }
        else if (diff == 0)
        {
            LevelUpAttributeValueText.color = new Color32(100, 255, 6, 255);
            LevelUpAttributeValueText.text = string.Empty;
        }
        else
        {
            LevelUpAttributeValueText.color = new Color32(100, 255, 6, 255);
            LevelUpAttributeValueText.text = string.Format("{0}", diff.ToString());
            bg.color = new Color32(143, 210, 84, 255);
        }
    }

    /// <summary>
    /// Advances the flash by one frame per call, at width times barFlashSpeed per second. Past the
    /// right edge it waits barFlashInterval seconds, then returns to the left edge.
    /// </summary>
    public void FlashBar()
    {
        if (barFlash.rectTransform.anchoredPosition.x < SelfRectTransfrom.rect.xMax)
        {
            barFlash.rectTransform.anchoredPosition += SelfRectTransfrom.rect.width * Time.deltaTime * barFlashSpeed * Vector2.right;
        }
        else
        {
            flashTime += Time.deltaTime;
            if (flashTime > barFlashInterval)
            {
                var temp = barFlash.rectTransform.anchoredPosition;
                temp.x = SelfRectTransfrom.rect.xMin;
                barFlash.rectTransform.anchoredPosition = temp;
                flashTime = 0;
            }
        }
    }

    /// <summary>
    /// The callback is stored only while the button is active, so this must follow SetAttribute;
    /// otherwise the earlier callback, or none, stays in place.
    /// </summary>
    public void SetInfoButtonPressedCallBack(System.Action<string, string> callBack)
    {
        if(infoButton!=null&&infoButton.activeSelf)
        {
            infoButtonCallBack = callBack;
        }
    }

    public void OnClickInfoButton()
    {
        if (infoButtonCallBack == null)
            return;
        infoButtonCallBack(attributeText.infoIndex, attributeText.value);
    }

    /// <summary>
    /// Matches direct children by name with the prefab's children and copies anchors, pivot and
    /// offsets. For Text pairs it also copies font size and overflow. Children without a same-named
    /// prefab child stay as they are.
    /// </summary>
    public void RevertAllChildPosition(SingleAttributePanel prefab)
    {
        for (int i = 0; i < this.transform.childCount; ++i)
        {
            var child = this.transform.GetChild(i);
            var prefabChild = prefab.transform.Find(child.name);
            if (prefabChild != null)
            {
                var rectTransform = child.gameObject.GetComponent<RectTransform>();
                var prefabRectTransform = prefabChild.gameObject.GetComponent<RectTransform>();
                rectTransform.anchorMax = prefabRectTransform.anchorMax;
                rectTransform.anchorMin = prefabRectTransform.anchorMin;
                rectTransform.pivot = prefabRectTransform.pivot;
                rectTransform.offsetMax = prefabRectTransform.offsetMax;
                rectTransform.offsetMin = prefabRectTransform.offsetMin;
                var text = child.GetComponent<Text>();
                var prefabText = prefabChild.GetComponent<Text>();
                if (text!=null&& prefabText != null)
                {
                    text.fontSize = prefabText.fontSize;
                    text.horizontalOverflow = prefabText.horizontalOverflow;
                    text.verticalOverflow = prefabText.verticalOverflow;
                }
            }
        }
    }

    /// <summary>
    /// Clones the "LeftImage" child with the given sprite and names the clone "Back". Making it the
    /// first sibling draws it behind every other child. Each call adds another clone.
    /// </summary>
    public void AddBackGrayItem(Sprite spr)
    {
        var Img = this.gameObject.transform.Find("LeftImage");
        var copyObj = GameObject.Instantiate(Img.gameObject);
        copyObj.transform.SetParent(this.transform);
        copyObj.transform.localScale = Vector3.one;
        copyObj.transform.localPosition = Img.localPosition;
        copyObj.transform.localPosition = Img.localPosition;
        copyObj.GetComponent<RectTransform>().offsetMax= Img.GetComponent<RectTransform>().offsetMax;
        copyObj.GetComponent<RectTransform>().offsetMin = Img.GetComponent<RectTransform>().offsetMin;
        copyObj.name = "Back";
        copyObj.GetComponent<Image>().sprite = spr;
        copyObj.transform.SetAsFirstSibling();
    }

}
