/*
 * Animates a card's piece bar from its current count to the count after the reward. Init sets the
 * level text, the starting fill and colour, and triggers the Start animation. FadeInFinish then
 * makes the bar visible and runs StartMoving. StartMoving raises the fill over half a second and
 * turns the bar green with the upgrade arrow the first time it fills. It ends by triggering the
 * Max animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class GetReward_SingleFinal_Progress : MonoBehaviour
{
    /// <summary>
    /// Compared against the current state's shortNameHash, so Max is not triggered again while that
    /// state is playing.
    /// </summary>
    private static int maxAnim = Animator.StringToHash("Base.ReachMaxExp");

    private Animator anim;
    private CanvasGroup canvasGroup;

    public Image scrollImage;
    public GameObject arrowImage;
    public GameObject updagradeAvaiText;

    public GameObject movingBarCover;
    public GameObject staticCover;

    public Text pieceText;
    public Text levelText;

    private int numerator;
    private int increaseAmount;
    private int denominator;

    private float animationTime = 0.5f;

    private bool hasShowUpdate;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        anim = GetComponent<Animator>();
        hasShowUpdate = false;
    }

    public void Init(int numerator,int denominator,int lv,int increaseAmount)
    {
        movingBarCover.SetActive(false);
        staticCover.SetActive(false);
        canvasGroup.alpha = 0;
        gameObject.SetActive(true);

        this.numerator = numerator;
        this.denominator = denominator;
        this.increaseAmount = increaseAmount;

        arrowImage.SetActive(true);

        levelText.text = string.Format("Level {0}", lv);
        // -1 marks a card with no next level: fixed MAX text, full bar, no arrow.
        if(denominator == -1)
        {
            pieceText.text =  "MAX";
            scrollImage.fillAmount = 1f;
            arrowImage.SetActive(false);
        }
        else
        {
            pieceText.text = string.Format("{0}/{1}", numerator, denominator);
            scrollImage.fillAmount = (float)numerator / (float)denominator;
        }


        // A bar already full at the start is drawn green here, and hasShowUpdate then stops
        // StartMoving from switching it again; at max level the upgrade text stays hidden.
        if(scrollImage.fillAmount == 1)
        {
            scrollImage.sprite = StaticDataGetter.LoadScrollBarImage("Green");
            updagradeAvaiText.SetActive(denominator != -1);
            hasShowUpdate = true;
        }
        else
        {
            scrollImage.sprite = StaticDataGetter.LoadScrollBarImage("Blue");
            updagradeAvaiText.SetActive(false);

            arrowImage.SetActive(false);
            hasShowUpdate = false;
        }

        anim.SetTrigger("Start");
    }

    private void FadeInFinish()
    {
        canvasGroup.alpha = 1;
        FenleLin.AudioManager.Instance.PlaySound(SoundEvent.LevelUpOneValue);
        StartCoroutine(StartMoving(numerator, numerator + increaseAmount, denominator));
    }

    private IEnumerator StartMoving(int start,int end,int denominator)
    {
        float time = 0;
        float differ = end - start;
        float nowValue = (float)start;

        while(time < animationTime)
        {
            time += Time.deltaTime;
            time = Mathf.Clamp(time, 0, animationTime);
            float ratio = time / animationTime;
            // Linear over animationTime; clamping time makes the last pass reach ratio 1 and so
            // exactly end. For 7 to 11 of 10, ratio 0.5 gives nowValue 9, shown as 9/10, and the
            // fill clamps to 1 once nowValue reaches 10.
            nowValue = start + (ratio * differ);
            if(denominator != -1)
            {
                scrollImage.fillAmount = Mathf.Clamp(nowValue/ (float)denominator,0,1);
            }
            if (scrollImage.fillAmount == 1)
            {
                if (!hasShowUpdate)
                {
                    scrollImage.sprite = StaticDataGetter.LoadScrollBarImage("Green");
                    arrowImage.SetActive(true);
                    updagradeAvaiText.SetActive(true);
                    hasShowUpdate = true;
                }
                //FILL HIGHTLIGHT
                if(anim.GetCurrentAnimatorStateInfo(0).shortNameHash != maxAnim)
                {
                    anim.SetTrigger("Max");
                    movingBarCover.SetActive(true);
                    staticCover.SetActive(true);
                }
            }
            if (denominator != -1)
            {
                pieceText.text = string.Format("{0}/{1}", (int)nowValue, denominator);
            }
            yield return new WaitForFixedUpdate();
        }

        // If the loop never triggered Max, it is triggered now; the moving cover shows only when
        // the bar ended full.
        var finalState = anim.GetCurrentAnimatorStateInfo(0);
        if(finalState.shortNameHash != maxAnim)
        {
            if(scrollImage.fillAmount == 1)
            {
                movingBarCover.SetActive(true);
            }
            else
            {
                movingBarCover.SetActive(false);
            }
            staticCover.SetActive(true);
            anim.SetTrigger("Max");
        }
    }
}
