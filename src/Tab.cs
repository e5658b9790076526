/*
 * Sets a tab's sprite, text color and active mark for its opened or closed state, skipping any of
 * the three that is not assigned.
 */
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tab header of a tabbed panel (e.g. CharCardInfoPanel): shows itself opened or closed.
/// </summary>
public class Tab : MonoBehaviour
{
    public Image tabImage;
    public Text tabText;
    public GameObject activeMark;

    public bool IsActive { get; private set; }

    public void Activate(bool active, bool playSound)
    {
        // The click sound plays only when the tab turns active from inactive and playSound is set.
        bool changed = IsActive != active;
        IsActive = active;

        if (tabImage != null)
        {
            tabImage.sprite = StaticDataGetter.LoadTabSprite(active);
        }
        if (tabText != null)
        {
            tabText.color = StaticDataGetter.LoadColorForActiveOrDisactiveTab(active);
        }
        if (activeMark != null)
        {
            activeMark.SetActive(active);
        }

        if (active && changed && playSound)
        {
            AudioManager.Instance.PlaySound(SoundEvent.TabClick);
        }
    }
}
