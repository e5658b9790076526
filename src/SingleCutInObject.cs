/*
 * A single cut-in banner. SetContent fills its text and icons. Show plays the pop-up animation,
 * notifies the parent panel and starts a timer. When the delay ends, the close animation starts
 * and the banner reports itself to the parent for removal. SetContent has to run before Show,
 * because the parent panel is stored there.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class SingleCutInObject : MonoBehaviour {

    public Text contentText;

    public Image leftIcon;

    public Image leftIconBG;


    public Image rightIcon;

    public Image rightIconBG;

    public Animator animator;

    public NewCutInPanel parentPanel;

    /// <summary>
    /// Side length for ordinary icons; card-like icons use iconSizeForCard.
    /// </summary>
    private int iconSize = 90;

    private int iconSizeForCard = 140;



    public void SetContent(string cutInText, Sprite leftIconSprite, Sprite rightIconSprite, NewCutInPanel cutInPanel)
    {
        this.contentText.text = cutInText;

        this.leftIcon.sprite = leftIconSprite;

        this.rightIcon.sprite = rightIconSprite;

        this.parentPanel = cutInPanel;

        this.leftIcon.gameObject.SetActive(leftIconSprite != null);

        this.rightIcon.gameObject.SetActive(rightIconSprite != null);
    }

    /// <summary>
    /// Only one side shows the icon: the left side for the caster, the right side otherwise.
    /// </summary>
    public void SetContent(string cutInText, Sprite iconSprite, ECutInType type, bool isCaster, NewCutInPanel cutInPanel)
    {
        this.contentText.text = cutInText;

        if (isCaster)
        {
            this.leftIcon.sprite = iconSprite;
        }
        else
        {
            // The unused side keeps its old sprite, but it is hidden below.
            this.rightIcon.sprite = iconSprite;
        }


        this.parentPanel = cutInPanel;

        // Card, God and Reaction always take the large size, while SecretCard does only for the
        // caster. A SecretCard seen by the other side gets 90.
        var isSecretType = type == ECutInType.Card || type == ECutInType.God || type == ECutInType.Reaction || (type == ECutInType.SecretCard && isCaster);

        var adaptiveIconSize = isSecretType ? iconSizeForCard : iconSize;

        bool leftIconValid = isCaster && iconSprite != null;

        bool rightIconValid = !isCaster && iconSprite != null;

        this.leftIcon.gameObject.SetActive(leftIconValid);

        this.leftIcon.rectTransform.sizeDelta = new Vector2(adaptiveIconSize, adaptiveIconSize);

        this.rightIcon.gameObject.SetActive(rightIconValid);

        this.rightIcon.rectTransform.sizeDelta = new Vector2(adaptiveIconSize, adaptiveIconSize);

        // The icon backgrounds appear only for Ultimate, and only on the side that has a visible
        // icon.
        this.leftIconBG.gameObject.SetActive(type == ECutInType.Ultimate && leftIconValid);

        this.rightIconBG.gameObject.SetActive(type == ECutInType.Ultimate && rightIconValid);
    }

    public void Show(float sec)
    {
        this.animator.SetTrigger("PopUp");

        this.parentPanel.animationHideCallback?.Invoke();

        StartCoroutine(WaitAndFadeOut(sec));
    }


    public void MoveUp()
    {
        // Fires PopUp again without starting another timer.
        this.animator.SetTrigger("PopUp");
    }


    public IEnumerator WaitAndFadeOut(float sec)
    {
        yield return new WaitForSeconds(sec);

        this.animator.SetTrigger("Close");
        
        // The parent is told right after Close is triggered, without waiting for that animation to
        // finish.
        this.parentPanel.SingleCutInObjectDestroy(this);
    }
}
