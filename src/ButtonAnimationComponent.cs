using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A button of the lobby and battle UI: a click calls CallBackFunction while the button is
/// interactable; a button that is not interactable is greyed out and ignores clicks.
/// </summary>
public class ButtonAnimationComponent : MonoBehaviour, IPointerClickHandler {

    public UnityEvent CallBackFunction = new UnityEvent();
    public Image image;
    public bool interactable = true;

    public Color disabledColor = Color.gray;

    private Color normalColor = Color.white;
    /// <summary>
    /// The first SetInteractable call saves the image's color as the normal color, so re-enabling
    /// restores it. Later color changes to the image are not picked up.
    /// </summary>
    private bool normalColorSaved = false;

    private void Awake() {
        if (image == null)
            image = GetComponent<Image>();
    }

    public void SetInteractable(bool interactable) {
        this.interactable = interactable;

        // Without an image only the flag changes.
        if (image == null)
            return;

        if (!normalColorSaved) {
            normalColor = image.color;
            normalColorSaved = true;
        }
        image.color = interactable ? normalColor : disabledColor;
    }

    // Sets what a click does: callBack is added to CallBackFunction, after the old listeners
    // are removed when removeOldCallBack is true.
    public void SetInteractable(Action callBack, bool interactable, bool removeOldCallBack) {
        if (removeOldCallBack)
            CallBackFunction.RemoveAllListeners();

        // A null callBack leaves the listeners as they are unless removeOldCallBack cleared them.
        if (callBack != null)
            CallBackFunction.AddListener(new UnityAction(callBack));

        SetInteractable(interactable);
    }

    public void OnPointerClick(PointerEventData eventData) {
        OnClick();
    }

    // A click on the button (the pointer, or the host's click command).
    public void OnClick() {
        // Checked here too, because OnClick can be called directly, not only through a pointer
        // click.
        if (!interactable || !gameObject.activeInHierarchy)
            return;

        CallBackFunction.Invoke();
    }
}
