/*
 * Character card detail popup with three tabbed sections (character, active skill, passive skill),
 * each with its own attribute rows. PreInit stores the controller and deck-panel state and
 * collects each section's rows once. Showing runs the SetCard coroutine through a UICharCardInfo
 * helper and then the base show animation. Update flashes level-up rows only in the visible
 * section. Info buttons on character rows are routed to an InfoPopupManager, and SwitchPanel
 * changes tabs and relayouts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.EntityData;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

public class CharCardInfoPanel : UIPopupBase
{
    public NewCardController cardController;
    private UICardInfoBase UICardInfoBehavior;
    public GameObject MiddlePartChar;
    public GameObject cardInfoTextPrefab;

    public GameObject bottomPanel;
    public ButtonAnimationComponent cardLevelUpBtn;
    /// <summary>
    /// Indexed together with tabList: 0 is character, 1 is active, 2 is passive, matching the row
    /// lists in Update. SwitchPanel loops over tabList.Count and indexes panelList with the same
    /// index, so panelList needs at least as many entries.
    /// </summary>
    public List<GameObject> panelList;
    public Text cardLevelUpMoney;

    public Image charImg;
    public Image charTokenImg;
    public Image charActiveImg;
    public Image charPassiveImg;
    public Image cashImage;


    public Text LV;
    public Text charName;
    public Text charActiveName;
    public Text charPassiveName;
    public LocalizationWithParam LVLocalization;
    public PieceProgressBarPanel charBar;
    public IconPanel charActiveIconPanel;
    public ChineseText charDesc;
    public ChineseText charActiveDesc;
    public ChineseText charPassiveDesc;


    public RectTransform toUpadteCharScrollRect;
    public RectTransform toUpdateActiveScrollRect;
    public RectTransform toUpdatePassiveScrollRect;
    public Transform populateCharParamPlace;
    public Transform populateCharActiveParamPlace;
    public Transform populateCharPassiveParamPlace;
    /// <summary>
    /// Every group in this list is disabled and re-enabled together by WaitOneFrameAndUpdateLayout.
    /// </summary>
    public List<VerticalLayoutGroup> toUpdateGroupList;
    public GameObject singleAttributePre;
    public ScrollRect rectFroChar;
    public List<Tab> tabList;
    public List<SingleAttributePanel> listCharacterSinglePanel;
    public List<SingleAttributePanel> listActiveSinglePanel;
    public List<SingleAttributePanel> listPassiveSinglePanel;
    private NewCardDeckPanel.CardDeckPanelState cardDeckPanelState;
    private List<UICardInfoBase> UICardInfoBehaviorList = new List<UICardInfoBase>();
    /// <summary>
    /// Uses CardInfoPanel's LevelUpAttribute type, so CardLevelUpPanel can read this panel and
    /// CardInfoPanel alike.
    /// </summary>
    public List<CardInfoPanel.LevelUpAttribute> listOfLevelUpAttrs = new List<CardInfoPanel.LevelUpAttribute>();
    /// <summary>
    /// One manager per panel; it receives clicks from the info buttons of the character rows.
    /// </summary>
    InfoPopupManager popupManager = new InfoPopupManager();
    private void InitUICardInfoBehavior()
    {
    }

    /// <summary>
    /// Indexes panelList 0 to 2 directly, so it needs at least three entries; only rows of active
    /// sections flash.
    /// </summary>
    private void Update()
    {
        if (panelList[0].activeSelf)
        {
            foreach (var attr in listCharacterSinglePanel)
            {
                if(attr.canLvUp)
                    attr.FlashBar();
            }   
        }
        if (panelList[1].activeSelf)
        {
            foreach (var attr in listActiveSinglePanel)
            {
                if(attr.canLvUp)
                    attr.FlashBar();
            }   
        }
        if (panelList[2].activeSelf)
        {
            foreach (var attr in listPassiveSinglePanel)
            {
                if(attr.canLvUp)
                    attr.FlashBar();
            }   
        }
    }

    /// <summary>
    /// Each list is scanned only while empty, so repeated PreInit calls do not rescan.
    /// </summary>
    private void InitSingleAttributePanels()
    {
        if (listCharacterSinglePanel.Count == 0)
        {
            InitSingleAttributeList(populateCharParamPlace, listCharacterSinglePanel);
        }

        if (listActiveSinglePanel.Count == 0)
        {
            InitSingleAttributeList(populateCharActiveParamPlace, listActiveSinglePanel);
        }

        if (listPassiveSinglePanel.Count == 0)
        {
            InitSingleAttributeList(populateCharPassiveParamPlace, listPassiveSinglePanel);
        }
    }

    /// <summary>
    /// Keeps only direct children with a SingleAttributePanel, in hierarchy order, after clearing
    /// the list.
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

    public void PreInit(NewCardController card, NewCardDeckPanel.CardDeckPanelState cardDeckPanelState)
    {
        cardController = card;
        this.cardDeckPanelState = cardDeckPanelState;
        InitSingleAttributePanels();
    }

    /// <summary>
    /// SetCard runs first, and the base show animation is its callback.
    /// </summary>
    protected override void OnShowAnimation()
    {
        StartCoroutine(SetCard(cardDeckPanelState, base.OnShowAnimation));
    }

    public override void OnShowAnimationStart()
    {
        base.OnShowAnimationStart();
        StartCoroutine(WaitOneFrameAndUpdateLayout());
    }

    /// <summary>
    /// Clears all three descriptions and scrolls back to the top, so the next card opens clean.
    /// </summary>
    public override void OnHideAnimationOver()
    {
        base.OnHideAnimationOver();
        charActiveDesc.text = String.Empty;
        charPassiveDesc.text = String.Empty; 
        charDesc.text = String.Empty;
        rectFroChar.normalizedPosition = new Vector2(0f, 1f);
    }

    /// <summary>
    /// Synchronous fill for an explicit card. It hides every child under the active and passive
    /// places, not only row panels, and forces the middle part visible. Unlike SetCard, it does not
    /// reset the tab. The piece check uses the card argument.
    /// </summary>
    public void SetCardData(NewCardController card, NewCardDeckPanel.CardDeckPanelState cardDeckPanelState)
    {
        listOfLevelUpAttrs.Clear();
        rectFroChar.normalizedPosition = new Vector2(0f, 1f);
        foreach (Transform child in populateCharActiveParamPlace)
        {
            child.gameObject.SetActive(false);
        }
        foreach(Transform child in populateCharPassiveParamPlace)
        {
            child.gameObject.SetActive(false);
        }

        MiddlePartChar.SetActive(true);
        UICardInfoBehavior = new UICharCardInfo(this);
        UICardInfoBehavior.SetBasicCardInfo(cardDeckPanelState);
        UICardInfoBehavior.SetStaticParamsInfo();
        UICardInfoBehavior.SetCenterPanelTexts();
        UICardInfoBehavior.SetAttributeInfoCallback(listCharacterSinglePanel,popupManager.OnClickInfoButton);
        if (card.CardPieceEnough())
        {
            UICardInfoBehavior.SetLevelUpParamInfo();
        }
        StartCoroutine(WaitOneFrameAndUpdateLayout());
        Canvas.ForceUpdateCanvases();
    }

    /// <summary>
    /// Opens on the character tab without a sound and hides the active and passive rows; character
    /// rows are not hidden here. Two frame yields, one after the basic info and one before the
    /// callback, make the show animation start two frames later.
    /// </summary>
    IEnumerator SetCard(NewCardDeckPanel.CardDeckPanelState cardDeckPanelState, Action callback = null)
    {
        listOfLevelUpAttrs.Clear();
        SwitchPanel(0, false);
        for (int i = 0; i < listActiveSinglePanel.Count; i++)
        {
            listActiveSinglePanel[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < listPassiveSinglePanel.Count; i++)
        {
            listPassiveSinglePanel[i].gameObject.SetActive(false);
        }

        UICardInfoBehavior = new UICharCardInfo(this);
        UICardInfoBehavior.SetBasicCardInfo(cardDeckPanelState);
        yield return null;
        UICardInfoBehavior.SetStaticParamsInfo();
        UICardInfoBehavior.SetCenterPanelTexts();
        UICardInfoBehavior.SetAttributeInfoCallback(listCharacterSinglePanel,popupManager.OnClickInfoButton);
        if (cardController.CardPieceEnough())
        {
            UICardInfoBehavior.SetLevelUpParamInfo();
        }
        // The second yield delays the callback by one more frame after the fill.
        yield return null;
        callback?.Invoke();
    }

    IEnumerator WaitOneFrameAndUpdateLayout()
    {
        foreach (var group in toUpdateGroupList)
        {
            group.enabled = false;
        }
        yield return new WaitForEndOfFrame();
        foreach (var group in toUpdateGroupList)
        {
            group.enabled = true;
        }
    }

    /// <summary>
    /// Refill with the stored state and no callback, so the show animation is not replayed. It also
    /// switches back to the character tab.
    /// </summary>
    public void UpDateCardData()
    {
        StartCoroutine(SetCard(cardDeckPanelState));
    }

    public void ClosePanel()
    {
        OverlapUIManager.Instance.ClosePopupDirectly<CharCardInfoPanel>();
        AudioManager.Instance.PlaySound(SoundEvent.ButtonClick);
    }

    public void LevelUp()
    {
        // Same request as CardInfoPanel.LevelUp, but the page sent is nowShowingPageInChar.
        if (cardController.CanLevelUp())
        {
            var cardSortingType =
                (Dorvimex.Game.Utilities.CardSortingType) OverlapUIManager.Instance
                   .GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).sortingMethodNum;
            var nowShowingPage = OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel)
               .nowShowingPageInChar;
            ConnectionController.Instance.SendLevelUpCardRequest(cardController.cardInfo.CardID, cardSortingType,
                nowShowingPage);
        }
        else
        {
            Dorvimex.Core.Libraries.DorvimexLogger.Log("pieces of card are not enough! ");
        }
    }

    /// <summary>
    /// Single-argument overload that always plays the tab sound.
    /// </summary>
    public void SwitchPanel(int panelIndex)
    {
        SwitchPanel(panelIndex, true);
    }

    /// <summary>
    /// For example, SwitchPanel(1) activates tab and panel 1 and deactivates 0 and 2, then
    /// relayouts all groups on the next frame end.
    /// </summary>
    public void SwitchPanel(int panelIndex, bool playSound)
    {
        for (int i = 0; i < tabList.Count; i++)
        {
            tabList[i].Activate(panelIndex == i, playSound);
            panelList[i].SetActive(panelIndex == i);
        }
        StartCoroutine(WaitOneFrameAndUpdateLayout());

    }
}
