/*
 * Shows or hides a deck tab button through the Animator's "Show" and "Hide" triggers. If no
 * Animator is assigned, it uses the one on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabButtonInCardDeck : MonoBehaviour
{
    public ButtonAnimationComponent button;

    public Animator anim;
    public Text     txtText;
    public Transform showPosition;
    public Transform hidePosition;

    private void Awake()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
    }

    public void Toggle(bool isShow)
    {
        if (isShow)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public void Show()
    {
        // Clearing the opposite trigger stops a still-pending earlier request from firing after
        // this one.
        anim.ResetTrigger("Hide");
        anim.SetTrigger("Show");
    }

    public void Hide()
    {
        anim.ResetTrigger("Show");
        anim.SetTrigger("Hide");
    }
}
