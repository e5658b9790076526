/*
 * Shows one arena level at a time: its name and style, minimum ELO, the cards, characters and
 * wonders it unlocks, and a map that BattleBridgeController renders into a RenderTexture. Once the
 * panel finishes showing, it reads the level bounds and the player's current arena level. The left
 * and right buttons then step that level by one, snapshot the old map into copyMap and slide both
 * map images across before the map's second build phase runs. While the panel's container is
 * active, holding the mouse past a threshold raycasts into the map for slots and wonders and fills
 * a shared popup panel; releasing the button hides it.
 */
using UnityEngine;
using System.Collections;
using Dorvimex;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

public class ArenaInfoPanel : UIPanelBase{

    /// <summary>
    /// Pixels added to both map images' anchored x on each fixed-update step of a slide. With a
    /// 512-wide texture and the default 150, the offset goes 512, 362, 212, 62, -88, so the slide
    /// stops after four steps.
    /// </summary>
    public float move_speed = 150.0f;

    public Transform arenaInfoTransform;
    public RenderTexture arenaMap;
    public ButtonAnimationComponent leftButton;
    public ButtonAnimationComponent rightButton;
    public Text arenaLV_text;
    public Text ELO_Text;

    public CardInUnlockCardPanelPrefab cardPrefab;
    public CardInUnlockCardPanelPrefab charCardPrefab;
    public CardInUnlockCardPanelPrefab wonderPrefab;
    public RectTransform unlockCardPanelTransform;

    public RawImage originMap;
    public RawImage copyMap;
    private int showArenaLevel;

    ArenaExcelEntity arenaExcel;
    int minArenaLevel;
    int maxArenaLevel;
    Vector2 originMapPosition;
    bool initMapFinish = false;


    /// <summary>
    /// Runs from OnShowOver, so the bounds and starting level are reloaded from the managers and
    /// the player's server data every time the panel is shown.
    /// </summary>
    void InitData()
    {
        originMapPosition = originMap.rectTransform.anchoredPosition;
        maxArenaLevel = ArenaExcelManager.Instance.GetMaxLv();
        minArenaLevel = ArenaExcelManager.Instance.GetMinLv();
        showArenaLevel = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ArenaLV;
    }

    public void OnClick_BackButton()
    {
        OverlapUIManager.Instance.HidePanel<ArenaInfoPanel>();
        OverlapUIManager.Instance.ShowBar<NewPlayerDataBarPanel>();
    }

    public void OnClick_RightButton()
    {
        if(showArenaLevel +1 <= maxArenaLevel)
        {
            // The snapshot is taken before the coroutine rebuilds the map, so copyMap keeps the
            // old level's picture while arenaMap is redrawn. StopAllCoroutines cancels any slide
            // still running.
            CopyMapImage();
            StopAllCoroutines();
            StartCoroutine(ShowArenaInfoWithMoving(1));
        }
    }

    public void OnClick_LeftButton()
    {
        if (showArenaLevel - 1 >= minArenaLevel)
        {
            CopyMapImage();
            StopAllCoroutines();
            StartCoroutine(ShowArenaInfoWithMoving(-1));
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        //End any demo battle
        BattleBridgeController.Instance.EndDemoBattle(new FenleLin.GameOverDA(-1, false));
    }

    public override void OnShowOver()
    {
        base.OnShowOver();
        // The first level is drawn only after the show step completes, and it appears without a
        // slide. The player data bar stays hidden until OnClick_BackButton shows it again.
        OverlapUIManager.Instance.HideBar<NewPlayerDataBarPanel>();
        InitData();
        ShowArenaInfo();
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
        // A minELO of 1200 shows as "1200+", and any negative value leaves the text empty.
        ELO_Text.text = arenaExcel.minELO >= 0 ? arenaExcel.minELO + "+" : string.Empty;
    }
    public void SetUnlockCardsData()
    {
        //花出卡片
        List<BaseCardExcelEntity> cardExcelList = BaseCardExcelManager.Instance.getDataListArena(showArenaLevel);
        // Rows whose cardType is neither Character nor Card are skipped. Wonders are added after
        // all cards in the same container, so they appear last.
        for(int i = 0; i < cardExcelList.Count; i++)
        {
            if(cardExcelList[i].cardType == FenleLin.ECardType.Character)
            {
                CardInUnlockCardPanelPrefab card = Instantiate<CardInUnlockCardPanelPrefab>(charCardPrefab, unlockCardPanelTransform);
                card.SetCardData(cardExcelList[i], true);
            }
            else if(cardExcelList[i].cardType == FenleLin.ECardType.Card)
            {
                CardInUnlockCardPanelPrefab card = Instantiate<CardInUnlockCardPanelPrefab>(cardPrefab, unlockCardPanelTransform);
                card.SetCardData(cardExcelList[i], true);
            }
        }

        //花出wonder
        List<FenleLin.EWonderType> wonderList = ArenaExcelManager.Instance.GetUnlockWonders(showArenaLevel);
        for (int i = 0; i < wonderList.Count; i++)
        {
            CardInUnlockCardPanelPrefab card = Instantiate<CardInUnlockCardPanelPrefab>(wonderPrefab, unlockCardPanelTransform);
            card.SetWonderData(wonderList[i], true);
        }
    }

    public void ClearUnlockCard()
    {
        // Unity defers Destroy to the end of the frame, so the old children still exist while
        // SetUnlockCardsData adds new ones in the same call chain.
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

    IEnumerator ShowArenaInfoWithMoving(int arenaLevel_diff)
    {
        // The level changes and the first build phase runs before any movement, so the texts,
        // cards and map already show the target level while the images slide.
        showArenaLevel += arenaLevel_diff;
        ShowArenaInfoPartBeforeMoving();
        Vector2 move_direct = new Vector2(-arenaLevel_diff, 0);
        // For diff +1, move_direct is (-1,0), so originMap starts one texture width to the right
        // and both images move left. For -1 it starts one width to the left and both move right.
        // Each loop ends once originMap passes its rest x, and the position is then snapped back.
        originMap.rectTransform.anchoredPosition = originMapPosition + (-move_direct) * arenaMap.width;
        if (arenaLevel_diff < 0)
        {
            while (originMap.rectTransform.anchoredPosition.x <= originMapPosition.x)
            {
                originMap.rectTransform.anchoredPosition += move_direct * move_speed;
                copyMap.rectTransform.anchoredPosition += move_direct * move_speed;
                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            while (originMap.rectTransform.anchoredPosition.x >= originMapPosition.x)
            {
                originMap.rectTransform.anchoredPosition += move_direct * move_speed;
                copyMap.rectTransform.anchoredPosition += move_direct * move_speed;
                yield return new WaitForFixedUpdate();
            }
        }
        originMap.rectTransform.anchoredPosition = originMapPosition;
        copyMap.gameObject.SetActive(false);
        copyMap.rectTransform.anchoredPosition = originMapPosition;
        yield return new WaitForSeconds(0.1f);
        ShowArenaInfoPartAfterMoving();
    }

    void ShowArenaInfo()
    {
        ShowArenaInfoPartBeforeMoving();
        ShowArenaInfoPartAfterMoving();
    }

    /// <summary>
    /// arenaExcel must be loaded first because the texts and the map creation read it. The old map
    /// info is cleared before the new one is created into arenaMap with this level's minELO.
    /// </summary>
    void ShowArenaInfoPartBeforeMoving()
    {
        SetArenaExcelData(showArenaLevel);
        SetChangeButtons();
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
    }

    protected MapSlotBehavior currentTargetSlotBeh;
    protected WonderBehavior currentWonderBeh;
    private FenleLin.BattlePopupInfoPanel popupInfoPanel;

    public virtual void Update()
    {
        // The popup panel is fetched and initialised on first use, then reused.
        if (container.activeSelf)
        {
            if(popupInfoPanel == null)
            {
                popupInfoPanel = OverlapUIManager.Instance.GetPanel<FenleLin.BattlePopupInfoPanel>(EUIPanelType.Popup);
                popupInfoPanel.InitOnce();
            }
            if (Input.GetMouseButton(0))
            {
                // holdTime grows only until it reaches BATTLE_HOLD_THRESHOLD. After that, each
                // frame the button stays down repeats both raycasts and repositions the popup when
                // either finds something.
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
                // Release clears both targets, so the next hold loads fresh popup data on its
                // first hit.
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
        // The mouse is converted into originMap's local space, then scaled by Screen.width over
        // the image's rect width before being cast from Camera.main. For example, a rect width of
        // 640 and a Screen.width of 1280 turn local (100, 50) into (200, 100).
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.originMap.transform as RectTransform, Input.mousePosition, OverlapUIManager.Instance.myCanvas.worldCamera, out localMousePos);
        localMousePos = localMousePos  * Screen.width / this.originMap.rectTransform.rect.width;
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
        // Popup data is set only when the hit slot changes, not on every frame of the hold.
        if (previousTargetSlotBehavior != currentTargetSlotBeh)
        {
            if (currentTargetSlotBeh != null)
                popupInfoPanel.SetData(currentTargetSlotBeh.SlotData);
        }
    }

    protected void RaycastForWonders()
    {
        WonderBehavior previousTargetSlotBehavior = currentWonderBeh;
        // Unlike the slot raycast, this one casts from the raw mouse position onto the wonder
        // layer.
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
