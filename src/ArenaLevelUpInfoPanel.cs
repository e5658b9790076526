/*
 * Plays the arena level-up sequence: it shows the player's previous arena, then after a delay
 * snapshots that map, triggers the Animator's MoveToNextArena and rebuilds the panel for the next
 * level. When ShowArenaInfoPartAfterMoving runs with needToShowUnlockAnimation set, the unlock
 * cards animate one by one. A click skips the current card, and the skip button finishes them all.
 * At the end the OK button appears, and OK or a click closes the popup, restores the main music
 * and invokes the callback passed to InitData. Holding the mouse over the map shows slot and
 * wonder details.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Dorvimex;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Dorvimex.Game.Utilities;

public class ArenaLevelUpInfoPanel : UIPopupBase,IPointerClickHandler {

    public float move_speed = 150.0f;
    /// <summary>
    /// Seconds the previous arena stays on screen before its map is snapshotted and the move
    /// begins.
    /// </summary>
    public float move_to_next_wait_time = 1.0f;

    public Transform arenaInfoTransform;
    public RenderTexture arenaMap;
    public Button leftButton;
    public Button rightButton;
    public Text arenaLV_text;
    public Text ELO_Text;

    public CardInUnlockCardPanelPrefab cardPrefab;
    public CardInUnlockCardPanelPrefab charCardPrefab;
    public CardInUnlockCardPanelPrefab wonderPrefab;
    public RectTransform unlockCardPanelTransform;

    public RawImage originMap;
    public RawImage copyMap;
    public GameObject skipButton;
    public GameObject OKButton;
    private int showArenaLevel;
    private int originLv;
    ArenaExcelEntity arenaExcel;
    int minArenaLevel;
    int maxArenaLevel;
    /// <summary>
    /// canClickUnlockCard is false for the origin level's cards and true for the next level's.
    /// canQuitPanel is set only when the unlocks have all played or been skipped, and it gates
    /// closing by click.
    /// </summary>
    bool canSkipUnlockAnimation;
    bool needToShowUnlockAnimation;
    bool canClickUnlockCard = true;
    bool canQuitPanel = false;
    Vector2 originMapPosition;
    System.Action Callback;

    /// <summary>
    /// Holds the cards of the level currently built, in creation order, with cards before wonders.
    /// ClearUnlockCard empties it, so the indices used by ShowUnlockAnimation and SkipOneUnlock
    /// match the cards on screen.
    /// </summary>
    List<CardInUnlockCardPanelPrefab> unlockCardList = new List<CardInUnlockCardPanelPrefab>();
    public float intervalTime = 0.5f;

    /// <summary>
    /// nowIndex is the card whose unlock started last. isUnlocking decides whether a click skips a
    /// card or closes the panel.
    /// </summary>
    int nowIndex;
    bool isUnlocking;

    public override bool AutoHideByBlackBackground
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Must run before the popup shows, because OnShow builds the origin level from the fields set
    /// here. The music is emptied here and restored in OnClick_BackButton.
    /// </summary>
    public void InitData(int originLv,System.Action Callback)
    {
        this.originMapPosition = originMap.rectTransform.anchoredPosition;
        maxArenaLevel = ArenaExcelManager.Instance.GetMaxLv();
        minArenaLevel = ArenaExcelManager.Instance.GetMinLv();
        showArenaLevel = originLv;
        this.originLv = originLv;
        needToShowUnlockAnimation = false;
        canClickUnlockCard = false;
        canQuitPanel = false;
        this.Callback = Callback;

        FenleLin.AudioManager.Instance.PlayEmptyMusic();
    }

    public override void OnShowOver()
    {
        base.OnShowOver();
        
    }

    public void OnClick_BackButton()
    {
        OverlapUIManager.Instance.ClosePopupDirectly<ArenaLevelUpInfoPanel>();
        FenleLin.AudioManager.Instance.PlayMainMusic();
        if (Callback == null)
            return;
        Callback();
    }


    public void OnClick_SkipButton()
    {
        // Stops both the move and the unlock sequence, then skips every card, so all of them reach
        // their end state at once and the panel becomes closable.
        StopAllCoroutines();
        for (int i = 0; i < unlockCardList.Count; i++)
        {
            unlockCardList[i].SkipUnlock();
        }
        canSkipUnlockAnimation = false;
        skipButton.SetActive(canSkipUnlockAnimation);
        canQuitPanel = true;
        OKButton.SetActive(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        //End any demo battle
        BattleBridgeController.Instance.EndDemoBattle(new FenleLin.GameOverDA(-1, false));
        // Builds the origin level and immediately starts the timed move to originLv + 1.
        ShowOriginArenaInfo();
        FenleLin.AudioManager.Instance.PlaySound(SoundEvent.ChestEnter);
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    void SetArenaExcelData(int level)
    {
        arenaExcel = ArenaExcelManager.Instance.GetDataByLv(level);
    }

    void SetChangeButtons()
    {
        int leftValue = showArenaLevel - 1;
        int rightValue = showArenaLevel + 1;
        leftButton.gameObject.SetActive(leftValue >= minArenaLevel);
        rightButton.gameObject.SetActive(rightValue <= maxArenaLevel);
    }

    public void SetSubTitle()
    {
        arenaLV_text.text = arenaExcel.arenaName + " - " + arenaExcel.arenaStyleName;
    }

    public void SetELOText()
    {
        ELO_Text.text = arenaExcel.minELO >= 0 ? arenaExcel.minELO + "+" : string.Empty;
    }
    public void SetUnlockCardsData()
    {
        //花出卡片
        List<BaseCardExcelEntity> cardExcelList = BaseCardExcelManager.Instance.getDataListArena(showArenaLevel);
        for (int i = 0; i < cardExcelList.Count; i++)
        {
            if (cardExcelList[i].cardType == FenleLin.ECardType.Character)
            {
                CardInUnlockCardPanelPrefab card = Instantiate<CardInUnlockCardPanelPrefab>(charCardPrefab, unlockCardPanelTransform);
                card.SetCardData(cardExcelList[i], canClickUnlockCard, originLv);
                unlockCardList.Add(card);
            }
            else if (cardExcelList[i].cardType == FenleLin.ECardType.Card)
            {
                CardInUnlockCardPanelPrefab card = Instantiate<CardInUnlockCardPanelPrefab>(cardPrefab, unlockCardPanelTransform);
                card.SetCardData(cardExcelList[i], canClickUnlockCard, originLv);
                unlockCardList.Add(card);
            }
        }

        //花出wonder
        List<FenleLin.EWonderType> wonderList = ArenaExcelManager.Instance.GetUnlockWonders(showArenaLevel);
        for (int i = 0; i < wonderList.Count; i++)
        {
            CardInUnlockCardPanelPrefab card = Instantiate<CardInUnlockCardPanelPrefab>(wonderPrefab, unlockCardPanelTransform);
            card.SetWonderData(wonderList[i], canClickUnlockCard, originLv);
            unlockCardList.Add(card);
        }
    }

    public void ClearUnlockCard()
    {
        // The list is cleared together with the objects, whose destruction Unity defers to the end
        // of the frame.
        unlockCardList.Clear();
        foreach (Transform child in unlockCardPanelTransform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    void CopyMapImage()
    {
        RenderTexture.active = arenaMap;
        Texture2D mymap = new Texture2D(arenaMap.width, arenaMap.height);
        mymap.ReadPixels(new Rect(0, 0, arenaMap.width, arenaMap.height), 0, 0);
        mymap.Apply();
        copyMap.texture = mymap;
        copyMap.gameObject.SetActive(true);
    }

    IEnumerator StartMoveArenaMap(int arenaLevel_diff)
    {
        // needToShowUnlockAnimation makes the next ShowArenaInfoPartAfterMoving start the unlocks,
        // and canClickUnlockCard makes the next level's cards clickable.
        canClickUnlockCard = true;
        OKButton.SetActive(false);
        skipButton.SetActive(false);
        needToShowUnlockAnimation = true;
        showArenaLevel += arenaLevel_diff;
        yield return new WaitForSeconds(move_to_next_wait_time);
        // The snapshot is taken before the rebuild, so copyMap still shows the previous arena
        // while arenaMap is redrawn.
        CopyMapImage();
        yield return new WaitForSeconds(0.1f);
        // move to next arena
        Animator.SetTrigger("MoveToNextArena");
        ShowArenaInfoPartBeforeMoving();
    }

    void ShowOriginArenaInfo()
    {
        OKButton.SetActive(false);
        skipButton.SetActive(false);
        // On first display needToShowUnlockAnimation is still false from InitData, so no unlocks
        // play for the origin level.
        ShowArenaInfoPartBeforeMoving();
        ShowArenaInfoPartAfterMoving();
        StartCoroutine(StartMoveArenaMap(1));
    }

    void ShowArenaInfoPartBeforeMoving()
    {
        SetArenaExcelData(showArenaLevel);
        SetSubTitle();
        SetELOText();
        ClearUnlockCard();
        SetUnlockCardsData();
        BattleBridgeController.Instance.ClearArenaMapInfo(new FenleLin.GameOverDA(-1, false));
        BattleBridgeController.Instance.CreateArenaMapInfoPartBeforeMoving(arenaMap, arenaExcel.minELO);
    }

    void ShowArenaInfoPartAfterMoving()
    {
        BattleBridgeController.Instance.CreateArenaMapInfoPartAfterMoving();
        copyMap.gameObject.SetActive(false);
        if(needToShowUnlockAnimation)
        {
            // A click before the first card starts therefore skips card 0.
            nowIndex = 0;
            canSkipUnlockAnimation = true;
            skipButton.SetActive(canSkipUnlockAnimation);
            StartCoroutine(ShowUnlockAnimation(nowIndex));
        }
    }

    IEnumerator ShowUnlockAnimation(int startIndex)
    {
        isUnlocking = true;
        yield return new WaitForSeconds(0.1f);
        // With three cards and an intervalTime of 0.5, the cards start at 0.1, 0.6 and 1.1
        // seconds, and OK appears at 1.6 seconds. With no cards, OK appears after 0.1 seconds.
        for(int i = startIndex; i < unlockCardList.Count; i++)
        {
            unlockCardList[i].ShowUnlockAnimation();
            nowIndex = i;
            yield return new WaitForSeconds(intervalTime);
        }
        canSkipUnlockAnimation = false;
        skipButton.SetActive(canSkipUnlockAnimation);
        canQuitPanel = true;
        OKButton.SetActive(true);
        isUnlocking = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Before the unlocks start and before canQuitPanel is set, a click does nothing.
        if(isUnlocking)
        {
            SkipOneUnlock();
        }
        else if(canQuitPanel)
        {
            OnClick_BackButton();
        }
    }

    void SkipOneUnlock()
    {
        // If card 1 is animating, it jumps to its end state and the sequence resumes at card 2
        // after the 0.1-second delay.
        StopAllCoroutines();
        unlockCardList[nowIndex].SkipUnlock();
        StartCoroutine(ShowUnlockAnimation(nowIndex + 1));
    }

    public void PlayBloomSound()
    {
        FenleLin.AudioManager.Instance.PlaySound(SoundEvent.ChestFirstOpen);
    }

    protected MapSlotBehavior currentTargetSlotBeh;
    protected WonderBehavior currentWonderBeh;
    private FenleLin.BattlePopupInfoPanel popupInfoPanel;

    public virtual void Update()
    {
        // holdTime counts seconds of holding up to BATTLE_HOLD_THRESHOLD. From then on, slots and
        // wonders under the pointer fill the shared popup, and release hides it and clears both
        // targets.
        if (container.activeSelf)
        {
            if (popupInfoPanel == null)
            {
                popupInfoPanel = OverlapUIManager.Instance.GetPanel<FenleLin.BattlePopupInfoPanel>(EUIPanelType.Popup);
                popupInfoPanel.InitOnce();
            }
            if (Input.GetMouseButton(0))
            {
                if (holdTime >= GameDefinitions.Instance.BATTLE_HOLD_THRESHOLD)
                {
                    RaycastForSlots();
                    RaycastForWonders();
                    if (currentTargetSlotBeh != null || currentWonderBeh != null)
                    {
                        popupInfoPanel.ShowPanel(FenleLin.EBattlePopupType.Slot);
                        popupInfoPanel.SetPosition();
                    }
                }
                else
                {
                    holdTime += Time.deltaTime;
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                holdTime = 0;
                popupInfoPanel.HideAllPanel();
                currentTargetSlotBeh = null;
                currentWonderBeh = null;
            }
        }
    }

    protected void RaycastForSlots()
    {
        MapSlotBehavior previousTargetSlotBehavior = currentTargetSlotBeh;
        
        Vector2 localMousePos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.originMap.transform as RectTransform, Input.mousePosition, OverlapUIManager.Instance.myCanvas.worldCamera, out localMousePos);
        // Rescales the point inside originMap by Screen.width over the rect width so it can be
        // cast from Camera.main.
        localMousePos = localMousePos * Screen.width / this.originMap.rectTransform.rect.width;
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(localMousePos.x, localMousePos.y));
        RaycastHit hit;
        bool hitSth = Physics.Raycast(ray, out hit, float.MaxValue, GameobjectLayer.GetSingleLayerIndex(LayerIndex.BattleMapSlot));

        if (hitSth)
        {
            currentTargetSlotBeh = hit.transform.gameObject.GetComponent<MapSlotBehavior>();
        }
        else
        {
            currentTargetSlotBeh = null;
        }
        // Popup data is refreshed only when the hovered slot changes.
        if (previousTargetSlotBehavior != currentTargetSlotBeh)
        {
            if (currentTargetSlotBeh != null)
                popupInfoPanel.SetData(currentTargetSlotBeh.SlotData);
        }
    }

    protected void RaycastForWonders()
    {
        WonderBehavior previousTargetSlotBehavior = currentWonderBeh;

        // Wonders are hit from the raw mouse position, not from the rescaled map point.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        bool hitSth = Physics.Raycast(ray, out hit, float.MaxValue, GameobjectLayer.GetSingleLayerIndex(LayerIndex.BattleWonders));

        if (hitSth)
        {
            currentWonderBeh = hit.transform.gameObject.GetComponent<WonderBehavior>();
        }
        else
        {
            currentWonderBeh = null;
        }
        if (previousTargetSlotBehavior != currentWonderBeh)
        {
            if (currentWonderBeh != null)
            {
                try
                {
                    popupInfoPanel.SetData(currentWonderBeh.wonder, false);
                }
                catch
                {
                    popupInfoPanel.SetData(currentWonderBeh.wonder, false);
                }
            }

        }
    }

    float holdTime;

}
