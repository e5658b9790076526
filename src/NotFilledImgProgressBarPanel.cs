/*
 * Shows a count such as "3/4" and sizes a bar to that fraction by pulling in the bar image's right
 * edge rather than using an image fill. Once the count reaches the total, a flash repeatedly
 * sweeps across the bar, timed by speed and interval values read from MainQuestPanel.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotFilledImgProgressBarPanel : MonoBehaviour
{
    public RectTransform selfRectTransfrom;
    public RectTransform scrollImageRect;
    public Image  scrollImage;
    public Text   pieceText;
    public Image  barFlash;

    private bool  isFull;
    private float flashTime;

    public void UpdateBar(int numerator, int denominator, bool canLevelUp = false)
    {
        pieceText.text = string.Format("{0}/{1}", numerator, denominator);
        // Example: a width of 200 and 3/4 give diffX 50, so the right edge moves 50 in. The clamp
        // keeps overfull counts such as 5/4 at a full bar.
        float diffX = selfRectTransfrom.rect.width * (1 - (float)numerator / (float)denominator);
        diffX = Mathf.Clamp(diffX, 0,selfRectTransfrom.rect.width);
        scrollImageRect.offsetMax = new Vector2(-diffX, scrollImageRect.offsetMax.y);

        isFull = numerator >= denominator;
        barFlash.gameObject.SetActive(isFull);
    }

    void Update ()
    {
        if (isFull)
            if (barFlash.rectTransform.anchoredPosition.x < selfRectTransfrom.rect.width)
                barFlash.rectTransform.anchoredPosition += selfRectTransfrom.rect.width * Time.deltaTime * MainQuestPanel.Instance.barFlashSpeed * Vector2.right;
            else
            {
                flashTime += Time.deltaTime;
                if (flashTime > MainQuestPanel.Instance.barFlashInterval)
                {
                    // Parks the flash one flash-width left of x = 0, keeping its y, so the next
                    // sweep starts off the bar.
                    barFlash.rectTransform.anchoredPosition = barFlash.rectTransform.anchoredPosition.y * Vector2.up - barFlash.rectTransform.rect.width * Vector2.right;
                    flashTime = 0f;
                }
            }
    }
}
