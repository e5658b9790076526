using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A small description shown next to what was tapped; a tap anywhere closes it.
/// </summary>
public class DescriptionPopup : UIPopupBase {
    public RectTransform descriptionFrame;
    public Text descriptionText;

    public void Init(RectTransform target, string description) {
        descriptionText.text = description;

        // With a null target the frame stays where it is. Otherwise the frame is placed at the
        // target's world position.
        if (target != null)
            descriptionFrame.position = target.position;
    }
}
