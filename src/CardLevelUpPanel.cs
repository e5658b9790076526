/*
 * Plays the card level-up sequence as a chain of callbacks wired in Awake. The card image's move
 * start starts the progress bar, the image's show-up fades the progress, and the progress end
 * makes the card shine. The shine end starts the parameter lines and shows the skip button, and
 * the parameters' end enables click-to-finish. Until then, each click skips one parameter line;
 * after that, a click closes the panel.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;
using UnityEngine.EventSystems;

public class CardLevelUpPanel : UIPopupBase, IPointerClickHandler
{
    public CardLevelUpPanel_CardImage cardImage;
    public LevelUpCard_Progress progress;
    public CardLevelUP_Params paramsParent;
    public ButtonAnimationComponent skipButton;
    public ButtonAnimationComponent finishButton;
    /// <summary>
    /// False while the sequence runs; set true by ParamFinish or by a skip, after which a click
    /// closes the panel.
    /// </summary>
    bool clickToFinish;

    /// <summary>
    /// Clicking the black backdrop does not close this popup; only ClosePanel does.
    /// </summary>
    public override bool AutoHideByBlackBackground => false;

    private void Awake()
    {
        InitCallBack();
    }

    public void SetCardLevelUpData(CardInfoPanel card)
    {
        InitForBothType(card.cardController.cardInfo, card.listOfLevelUpAttrs);
    }

    public void SetCardLevelUpData(CharCardInfoPanel card)
    {
        InitForBothType(card.cardController.cardInfo, card.listOfLevelUpAttrs);
    }

    /// <summary>
    /// Resets the flag and both buttons so that reopening starts fresh. The progress target is the
    /// next level's required pieces for the card's rarity and current level.
    /// </summary>
    void InitForBothType(CardDBEntity cardInfo, List<CardInfoPanel.LevelUpAttribute> attrs)
    {
        clickToFinish = false;
        skipButton.gameObject.SetActive(false);
        finishButton.gameObject.SetActive(false);
        cardImage.Init(cardInfo);
        var nextLevelExel = CardLevelUpExcelManager.Instance.GetNextLevelDataByRarityLv(cardInfo.cardExcel.rarityType,
            cardInfo.CardLevel);
        int requireCardPiece = nextLevelExel.requireCardPiece;
        progress.Init(requireCardPiece, cardInfo);

        paramsParent.Init(attrs);
        // The music is silenced for the sequence; ClosePanel restores the main music.
        AudioManager.Instance.PlayEmptyMusic();
        AudioManager.Instance.PlaySound(SoundEvent.ChestEnter);
    }

    void InitCallBack()
    {
        cardImage.StartMoveCallBack = () => { progress.StartMoveAnim(); };
        cardImage.ShowUpFinish = () => { progress.StartFade(); };
        progress.CallBack = () => { cardImage.StartShineTrigger(); };
        cardImage.ShineFinishCallBack = () =>
        {
            paramsParent.StartShow();
            skipButton.gameObject.SetActive(true);
        };
        paramsParent.ParamFinish = () =>
        {
            skipButton.gameObject.SetActive(false);
            clickToFinish = true;
            cardImage.StopPop();
        };
    }

    public void ClosePanel()
    {
        // The effect is destroyed and then nulled, so a later close skips it. The image and
        // progress are reset before the popup closes.
        if (cardImage.effect != null)
        {
            Destroy(cardImage.effect);
            cardImage.effect = null;
        }

        cardImage.FinishOpen();
        progress.FinishOpen();
        OverlapUIManager.Instance.ClosePopupDirectly<CardLevelUpPanel>();
        AudioManager.Instance.PlayMainMusic();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (clickToFinish == false)
        {
            paramsParent.QuickSkipOne();
        }
        else
        {
            Onclick_Finish();
        }
    }

    /// <summary>
    /// Jumps the image, the progress and the parameters to their end state and sets clickToFinish
    /// directly.
    /// </summary>
    void QuickFinishAnim()
    {
        cardImage.AnimQuickEnd();
        progress.AnimQuickEnd();
        paramsParent.AnimQuickEnd();
        skipButton.gameObject.SetActive(false);
        clickToFinish = true;
    }

    public void Onclick_Skip()
    {
        QuickFinishAnim();
    }

    public void Onclick_Finish()
    {
        ClosePanel();
    }
}
