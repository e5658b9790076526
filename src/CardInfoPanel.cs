/*
 * Card detail popup with a level-up button. PreInit stores the card controller and deck-panel
 * state, and collects attribute rows once. When the show animation is due, the SetCard coroutine
 * fills the panel through a UICardInfo helper. It then invokes the base show animation, so the
 * popup animates in only after it is filled. Rows that can level up flash every frame, and layout
 * is rebuilt by toggling a vertical layout group across a frame end. LevelUp sends a server
 * request carrying the deck panel's sort method and page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.EntityData;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

public class CardInfoPanel : UIPopupBase
{
    public NewCardController cardController;
    private UICardInfoBase UICardInfoBehavior;
    public GameObject cardInfoTextPrefab;

    public ButtonAnimationComponent cardLevelUpBtn;
    public Text cardLevelUpMoney;

    public Image cardImg;
    public Image cardBackImage;

    public Image cashImage;
    public Image imgCardFuncType;

    public Text cardName;
    public Text LV;
    public Text cost;
    public LocalizationWithParam LVLocalization;
    public LocalizationWithParam RarityLocalization;
    public LocalizationWithParam CardTypeLocalization;
    public PieceProgressBarPanel cardBar;
    public IconPanel cardIconPanel;
    public ChineseText desc;

    public Text rarity;
    public Image cardRarityImage;

    public Text cardType;


    public RectTransform toUpdateScrollRect;
    public Transform populateCardParamPlace;
    public Transform singleAttrListParent;
    /// <summary>
    /// Filled from singleAttrListParent's children on the first PreInit when empty; every row is
    /// hidden at the start of each fill.
    /// </summary>
    public List<SingleAttributePanel> singleAttrList; 
    public GameObject singleAttributePre;
    public ScrollRect rectForCard;

    public VerticalLayoutGroup toUpdateGroup;
    private NewCardDeckPanel.CardDeckPanelState cardDeckPanelState;
    private List<UICardInfoBase> UICardInfoBehaviorList = new List<UICardInfoBase>();

    /// <summary>
    /// Cleared at the start of each fill; CardLevelUpPanel.SetCardLevelUpData reads it to build the
    /// level-up screen.
    /// </summary>
    public List<LevelUpAttribute> listOfLevelUpAttrs = new List<LevelUpAttribute>();
    
    /// <summary>
    /// One line on the level-up screen: attribute title, current value and the amount added.
    /// </summary>
    public struct LevelUpAttribute
    {
        public string Title;
        public float OriginValue;
        public float Offset;
    }

    private void InitUICardInfoBehavior()
    {
    }

    /// <summary>
    /// Polls every row each frame; rows with canLvUp false are left untouched.
    /// </summary>
    private void Update()
    {
        foreach (var attr in singleAttrList)
        {
            if(attr.canLvUp)
                attr.FlashBar();
        }
    }

    /// <summary>
    /// Keeps only direct children that carry a SingleAttributePanel, in hierarchy order. The list
    /// is cleared first, so calling it again does not duplicate entries.
    /// </summary>
    private void InitSingleAttributeList(Transform parent, List<SingleAttributePanel> panelList)
    {
        panelList.Clear();
        foreach(Transform tran in parent)
        {
            var panel = tran.GetComponent<SingleAttributePanel>();
            if (panel != null)
            {
                panelList.Add(panel);
            }
        }
    }

    /// <summary>
    /// Must run before the popup is shown, because OnShowAnimation and LevelUp use the stored
    /// controller and state. A singleAttrList that already has entries, for example from the
    /// inspector, is kept as is.
    /// </summary>
    public void PreInit(NewCardController card, NewCardDeckPanel.CardDeckPanelState cardDeckPanelState)
    {
        cardController = card;
        this.cardDeckPanelState = cardDeckPanelState;
        if (singleAttrList.Count == 0)
        {
            InitSingleAttributeList(singleAttrListParent,singleAttrList);
        }
    }

    protected override void OnShowAnimation()
    {
        // The base show animation is passed as SetCard's callback, so it starts only after the
        // fill finishes, one frame later.
        StartCoroutine(SetCard(cardDeckPanelState, base.OnShowAnimation));
    }

    public override void OnShowAnimationStart()
    {
        base.OnShowAnimationStart();
        StartCoroutine(WaitOneFrameAndUpdateLayout());
    }

    public override void OnHideAnimationOver()
    {
        base.OnHideAnimationOver();
        // Clearing the description and resetting the scroll to the top (y = 1) means the next card
        // opens at the top with no stale text.
        desc.text = String.Empty;
        rectForCard.normalizedPosition = new Vector2(0f, 1f);
    }

    /// <summary>
    /// Does the same fill as SetCard without the frame wait or the type icon. The piece check here
    /// uses the card argument rather than the stored cardController.
    /// </summary>
    public void SetCardData(NewCardController card, NewCardDeckPanel.CardDeckPanelState cardDeckPanelState)
    {
        listOfLevelUpAttrs.Clear();

        for (int i = 0; i < singleAttrList.Count; i++)
        {
            singleAttrList[i].gameObject.SetActive(false);
        }
        
        UICardInfoBehavior = new UICardInfo(this);
        UICardInfoBehavior.SetBasicCardInfo(cardDeckPanelState);
        UICardInfoBehavior.SetStaticParamsInfo();
        UICardInfoBehavior.SetCenterPanelTexts();
        if (card.CardPieceEnough())
        {
            UICardInfoBehavior.SetLevelUpParamInfo();
        }
        StartCoroutine(WaitOneFrameAndUpdateLayout());
        // Forces an immediate canvas rebuild in this frame; the relayout coroutine started above
        // toggles the group again at the end of the frame.
        Canvas.ForceUpdateCanvases();
    }

    /// <summary>
    /// Yields one frame after the basic info. Parameter texts, level-up parameters and the type
    /// icon are set on the following frame. Level-up parameters are filled only when the controller
    /// reports enough pieces, so listOfLevelUpAttrs stays empty otherwise.
    /// </summary>
    public IEnumerator SetCard(NewCardDeckPanel.CardDeckPanelState cardDeckPanelState, Action callback = null)
    {
        listOfLevelUpAttrs.Clear();

        for (int i = 0; i < singleAttrList.Count; i++)
        {
            singleAttrList[i].gameObject.SetActive(false);
        }

        UICardInfoBehavior = new UICardInfo(this);
        UICardInfoBehavior.SetBasicCardInfo(cardDeckPanelState);
        yield return null;
        UICardInfoBehavior.SetStaticParamsInfo();
        UICardInfoBehavior.SetCenterPanelTexts();
        if (cardController.CardPieceEnough())
        {
            UICardInfoBehavior.SetLevelUpParamInfo();
        }
        StaticCardDisplayer.DisplayCardType(imgCardFuncType, cardController.cardExcel.cardFuncType);
        callback?.Invoke();
    }

    /// <summary>
    /// Disabling the layout group and re-enabling it at the end of the frame makes it lay out its
    /// children again after their contents changed size.
    /// </summary>
    private IEnumerator WaitOneFrameAndUpdateLayout()
    {
        toUpdateGroup.enabled = false;
        yield return new WaitForEndOfFrame();
        toUpdateGroup.enabled = true;
    }

    /// <summary>
    /// Re-runs SetCard with the stored state and no callback, so the show animation is not
    /// replayed.
    /// </summary>
    public void UpDateCardData()
    {
        StartCoroutine(SetCard(cardDeckPanelState));
    }

    public void ClosePanel()
    {
        OverlapUIManager.Instance.ClosePopupDirectly<CardInfoPanel>();
        AudioManager.Instance.PlaySound(SoundEvent.ButtonClick);
    }

    public void LevelUp()
    {
        if (cardController.CanLevelUp())
        {
            // sortingMethodNum is cast to CardSortingType; it is sent along with the deck panel's
            // current page and the card ID. When CanLevelUp is false, nothing is sent and only a
            // log line is written.
            var cardSortingType =
                (Dorvimex.Game.Utilities.CardSortingType) OverlapUIManager.Instance
                   .GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).sortingMethodNum;
            var nowShowingPage = OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel)
               .nowShowingPage;
            ConnectionController.Instance.SendLevelUpCardRequest(cardController.cardInfo.CardID, cardSortingType,
                nowShowingPage);
        }
        else
        {
            Dorvimex.Core.Libraries.DorvimexLogger.Log("pieces of card are not enough! ");
        }
    }
}
