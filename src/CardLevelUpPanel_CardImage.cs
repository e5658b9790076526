/*
 * Drives one card's level-up display. Init fills the level text, picks the normal or character
 * card face and cover sprite by rarity, then sets a flag so the next Update fires the Animator's
 * ShowUp trigger once. Later stages run through the StartShine and StartPop triggers and report
 * back through the ShowUpFinish, ShineFinishCallBack and StartMoveCallBack delegates, with the
 * level text raised by one. AnimQuickEnd jumps to the end state, and FinishOpen resets the card to
 * hidden at the centre. SelfRotateImage spins a transform about z while its flag is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;


public class CardLevelUpPanel_CardImage : MonoBehaviour
{
    public Action ShowUpFinish;
    public Action ShineFinishCallBack;
    public Action StartMoveCallBack;
    public SelfRotateImage rotateImage;
    public Text lvText;
    public Image shineImage;
    public Image coverImage;
    public Image normalCardBackImage;
    public Image normalCardIconImage;
    public Image charCardIconImage;
    public Sprite coverImageNormal;
    public Sprite coverImageChar;
    public Animator anim;
    public CanvasGroup cg;
    public CardRarityType rarity;
    public GameObject effect;
    public GameObject normalCardObject;
    public GameObject charCardObject;
    public Transform cardObject;
    /// <summary>
    /// Level read in Init; the text shows it first and later shows this value plus one.
    /// </summary>
    int oriLv;
    /// <summary>
    /// Set true at the end of Init and cleared by StartAnim, so ShowUp fires on the first frame
    /// after each Init rather than inside it.
    /// </summary>
    bool can;
    void Update()
    {
        if (can == true)
            StartAnim();
    }
    public void Init(CardDBEntity cardDb)
    {
        // Both faces start hidden so that only the face chosen below is active when the panel is
        // reused.
        normalCardObject.SetActive(false);
        charCardObject.SetActive(false);

        coverImage.gameObject.SetActive(false);
        rotateImage.gameObject.SetActive(false);
        rotateImage.isRotate = true;
        can = false;
        oriLv = cardDb.CardLevel;
        rarity = cardDb.cardExcel.rarityType;
        lvText.GetComponent<LocalizationWithParam>().Init(new string[] { oriLv.ToString() });
        //判断底色
        Color32 lvThemeColor = Color.white;
        // Rarity picks both the level colour and the card face. Character cards keep the white
        // colour; an unknown rarity logs an error, keeps white and activates neither face, since
        // both were hidden above.
        switch (cardDb.cardExcel.rarityType)
        {
            case CardRarityType.normal:
                lvThemeColor = BattleDisplayUtilities.NORMAL_LV_COLOR;
                SetNormalCard(cardDb.cardExcel);
                break;
            case CardRarityType.rare:
                lvThemeColor = BattleDisplayUtilities.RARE_LV_COLOR;
                SetNormalCard(cardDb.cardExcel);
                break;
            case CardRarityType.epic:
                lvThemeColor = BattleDisplayUtilities.EPIC_LV_COLOR;
                SetNormalCard(cardDb.cardExcel);
                break;
            case CardRarityType.legendary:
                lvThemeColor = BattleDisplayUtilities.LEGEND_LV_COLOR;
                SetNormalCard(cardDb.cardExcel);
                break;
            case CardRarityType.character:
                SetCharCard(cardDb.cardExcel);
                break;
            default:
                Debug.LogError("Something Wrong");
                break;
        }
        lvText.color = lvThemeColor;
        can = true;
    }

    void SetNormalCard(BaseCardExcelEntity normalCard)
    {
        normalCardObject.SetActive(true);
        // The card back sprite is looked up by the rarity enum's name, e.g. a rare card loads it
        // by "rare".
        normalCardBackImage.sprite = StaticDataGetter.LoadCardBack(normalCard.rarityType.ToString());
        normalCardIconImage.sprite = StaticDataGetter.LoadUICardSprite(normalCard.imageName);
        coverImage.sprite = coverImageNormal;
    }
    void SetCharCard(BaseCardExcelEntity charCard)
    {
        charCardObject.SetActive(true);
        charCardIconImage.sprite =StaticDataGetter.LoadUICardSprite(charCard.imageName);
        coverImage.sprite = coverImageChar;
    }

    public void StartAnim()
    {
        anim.SetTrigger("ShowUp");
        can = false;
    }

    void ShowUpFinishCallBack()
    {
        // Invoking a null delegate throws, so ShowUpFinish must be assigned before the animation
        // reaches this point.
        ShowUpFinish();
    }

    public void StartShineTrigger()
    {
        // The cover stays visible for the shine and is hidden again in ShineFinish.
        coverImage.gameObject.SetActive(true);
        anim.SetTrigger("StartShine");
        CreateEffect();
    }

    void ShineFinish()
    {
        // Hides the cover and starts the pop stage before notifying the listener.
        coverImage.gameObject.SetActive(false);
        anim.SetTrigger("StartPop");
        ShineFinishCallBack();
    }

    void StartMove()
    {
        StartMoveCallBack();
    }

    void AddLevel()
    {
        // Only the text changes and oriLv keeps the starting level, so calling this twice still
        // shows oriLv + 1.
        lvText.GetComponent<LocalizationWithParam>().Init(new string[] { (oriLv + 1).ToString() });
    }

    public void StopPop()
    {
        rotateImage.isRotate = false;
    }

    public void FinishOpen()
    {
        // A zero-length crossfade followed by Update(0) applies the Default state at once, before
        // the card is made transparent and moved back to local zero.
        anim.CrossFade("Default", 0);
        anim.Update(0);
        cg.alpha = 0;
        cardObject.localPosition = Vector3.zero;
    }

    void CreateEffect()
    {
        string effectName = "CardBackEpic";
        // Only epic and legendary cards get an effect; any other rarity returns before loading,
        // e.g. a rare card shows none.
        switch (rarity)
        {
            case CardRarityType.epic:
                effectName = BattleDisplayUtilities.EPIC_CARD_EFFECT;
                break;
            case CardRarityType.legendary:
                effectName = BattleDisplayUtilities.LEGEND_CARD_EFFECT;
                break;
            default:
                return;
        }
        effect = StaticDataGetter.LoadEffectObject(effectName);
        // The loaded effect is parented under cardObject with zero position and unit scale, so it
        // moves with the card.
        effect.transform.SetParent(cardObject);
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
    }

    public void AnimQuickEnd()
    {
        // Layer -1 plays the first state named Pop, and normalized time 1 starts it at its end;
        // AddLevel and hiding the cover then set the end-state text and cover directly.
        anim.Play("Pop", -1, 1);
        AddLevel();
        coverImage.gameObject.SetActive(false);
    }
}

public class SelfRotateImage : MonoBehaviour
{
    public float speed;
    public bool isRotate = true;
    private void Update()
    {
        if (isRotate)
            transform.Rotate(new Vector3(0, 0, speed));
    }
}
