/*
 * Shows card piece progress as "n/d" with a filled image, blue while filling and green when full,
 * plus a level-up arrow when the full bar also allows a level-up. While full, Update drives a
 * flash that sweeps from the panel's left edge to its right, hides, waits barFlashInterval seconds
 * and restarts. ResetFlashBar is the single restart point, used by both update methods and by the
 * sweep.
 */
using UnityEngine;
using UnityEngine.UI;

public class PieceProgressBarPanel : MonoBehaviour
{
    public Image  scrollImage;
    public Image  barFlash;
    public GameObject arrowImage;
    public Text pieceText;

    private RectTransform m_selfRectTransfrom;
    /// <summary>
    /// Fetched lazily on first use and cached.
    /// </summary>
    private RectTransform SelfRectTransfrom
    {
        get
        {
            if (m_selfRectTransfrom == null)
            {
                m_selfRectTransfrom = GetComponent<RectTransform>();
            }
            return m_selfRectTransfrom;
        }
    }

    
    private float  flashTime;
    public bool canLevelUp;

    /// <summary>
    /// Measured in panel widths per second, so the default of 1 makes one sweep last about a
    /// second.
    /// </summary>
    public float barFlashSpeed    = 1f;
    public float barFlashInterval = 1.5f;

    /// <summary>
    /// Used when no level-up data exists: shows MAX with a full green bar, no arrow, and the flash
    /// running.
    /// </summary>
    public void UpdateMaxBar()
    {
        canLevelUp           = false;
        pieceText.text      = string.Format("MAX");
        scrollImage.fillAmount = 1;
        scrollImage.sprite     = StaticDataGetter.LoadScrollBarImage("Green");
        arrowImage.SetActive(false);
        barFlash.gameObject.SetActive(true);
        ResetFlashBar();
    }

    public void UpdateBar(int numerator, int denominator, bool canLevelUp)
    {
        this.canLevelUp = canLevelUp;
        pieceText.text = string.Format("{0}/{1}", numerator, denominator);
        // Image.fillAmount clamps to 0..1, so 12/10 reads back as 1 and takes the full branch
        // below.
        scrollImage.fillAmount = (float)numerator / (float)denominator;
        
        if(scrollImage.fillAmount == 1)
        {
            scrollImage.sprite = StaticDataGetter.LoadScrollBarImage("Green");
            if(canLevelUp)
            {
                arrowImage.SetActive(true);
            }
            else
            {
                arrowImage.SetActive(false);
            }
            barFlash.gameObject.SetActive(true);
            ResetFlashBar();
        }
        else
        {
            scrollImage.sprite = StaticDataGetter.LoadScrollBarImage("Blue");
            arrowImage.SetActive(false);
            barFlash.gameObject.SetActive(false);
        }
    }
    
    void Update ()
    {
        // Compares the clamped fill, so the flash runs for any numerator at or above the
        // denominator.
        if (scrollImage.fillAmount == 1)
        {
            FlashBar();
        }
    }
    

    public void FlashBar()
    {
        if (barFlash.rectTransform.anchoredPosition.x < SelfRectTransfrom.rect.xMax)
        {
            barFlash.rectTransform.anchoredPosition += SelfRectTransfrom.rect.width * Time.deltaTime * barFlashSpeed * Vector2.right;
        }
        else
        {
            barFlash.enabled = false; // To fix the bug that the flash bar will show rectTransform.anchoredPosition = (0,0) for a frame and then update itself w/ next frame
            flashTime += Time.deltaTime;
            if (flashTime > barFlashInterval)
            {
                ResetFlashBar();
            }
        }
    }

    private void ResetFlashBar()
    {
        var temp = barFlash.rectTransform.anchoredPosition;
        temp.x = SelfRectTransfrom.rect.xMin;
        barFlash.rectTransform.anchoredPosition = temp;
        flashTime = 0f;
        barFlash.enabled = true;
    }

    private void PopArrow()
    {

    }
}
