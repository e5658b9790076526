/*
 * Runs the local player's battle HUD: the battle input executor calls in through
 * IBattleInputReciever, and the panel then refreshes the dice, hand, slot deck, skill and
 * player-info views, opens choice popups and starts or stops the turn timer. Most player input,
 * including card drags, pointer holds and popup choices, is passed on to the object in
 * currentState, which decides what the click means in the current phase. The executor is saved on
 * the first callback, and the Refresh_ methods and most click handlers read ownPlayer and
 * controller from it, so refreshes need it set first. OnShow runs one-time setup on the first show
 * and a reset on every show. The skill cooldown ring is animated by a coroutine, and a rotating
 * flash is driven from Update.
 */
#define DORVIMEX_DEBUG_LOG

using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using FenleLin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BattleInputPanel1 : UIPanelBase  ,IBattleInputReciever
{
    [SerializeField] protected GameObject emojiButton;

    public Shader grayShader;
    public Image diceImage;
    public ButtonAnimationComponent diceButton;
    public GameObject rollDiceImage;
    public GameObject cantRollDiceImage;
    public GameObject diceStatusPanel;
    public Image diceStatusImage;
    public BattleCard1 skillCard;
    public Image skillCooldownBlock;
    public RectTransform skillCooldownFlash;
    public Animator skillIconAnim;
    public GameObject skillAfterImageObject;
    public Image skillAfterImage;
    public Image skillAfterImageCooldownBlock;
    public GameObject skillTurnCount;
    public Text skillTurnCountText;
    public BattlePlayerInfoRootPanel playerInfoRootPanel;
    public Transform emojiTrans;

    public HandPanel handPanel;

    public GameObject EmojiPanel;
    public GameObject Btn_option;

    public TurnTimerObject turnTimerObject;

    public RectTransform handCardCancelArea;
    public RectTransform slotCardCancelArea;
    public RectTransform skillCancelArea;

    public BattleCard1 slotDeckTopCard;
    public BattleSlotDeckPanel slotCardDeckPanel;

    public AnimCallBack animCallBack;

    [NonSerialized] public UnityBattleInputExecutorBase inputExecutor;
    /// <summary>
    /// The active input mode. SetState swaps it with no exit step, and Update does nothing at all
    /// while it is null.
    /// </summary>
    public BattleInputPanel1StateBase currentState;
    [NonSerialized] public BattlePopupInfoPanel popupInfoPanel;
    [NonSerialized] public BattleCard1 currentUsingCard;

    /// <summary>
    /// Owner index seen at the last turn start. It starts at -1, so the first Refresh_StartTurn
    /// always force-clears the hand.
    /// </summary>
    private int prevOwnerIdx = -1;

    private bool playerInfoPanelInited = false;
    /// <summary>
    /// Card indices used this turn. Only Init clears the slot-card list, while Refresh_StartTurn
    /// also clears the hand-card list.
    /// </summary>
    [NonSerialized] public List<int> cardIdxUsedThisTurn = new List<int>();
    [NonSerialized] public List<int> slotCardIdxUsedThisTurn = new List<int>();

    private bool initedOnce = false;

    private Material skillNormalMat;
    private Material skillGrayMat;
    public Dictionary<string, string> gameOPCodeDic;

    public Animator anim;

    private Action ShowCallBackFinish;
    private Action HideCallBackFinish;

    public bool hasPlayedEnd = false;
    public bool isTutorial = false;

    /*Using Fixed Unit Cool Down*/
    public float skillFillTime = 0.66f;
    /// <summary>
    /// Fill value when the current fill animation started. The coroutine's speed is based on the
    /// distance from this value, not from the current one.
    /// </summary>
    private float initialSkillFill;
    private float currentSkillFill;
    private float desiredSkillFill;
    private float skillFlashTime;
    private Coroutine skillFillCoroutine;

    public float skillCoolDownFlashSpeed = 1;
    public float skillCoolDownFlashInterval = 1;
    /// <summary>
    /// The flash never rotates past this value, so when the block is fully filled the sweep stops
    /// just short of a full turn.
    /// </summary>
    private float coolDownFlashMax = 0.95f;

    #region CancelAreaChecking
    /// <summary>
    /// One world-space rectangle per card type, stored as (minX, maxX, minY, maxY). It is filled
    /// once in Init_Once, so it matches the layout at the first show.
    /// </summary>
    private Dictionary<EBattleCard1Type, DorvimexTuple<float, float, float, float>> cancelAreaDic = new Dictionary<EBattleCard1Type, DorvimexTuple<float, float, float, float>>();
    #endregion
    #region Unity Functions
    private void Awake()
    {
        // The animation-event bridge calls these when the show or hide clips finish. That is what
        // fires the one-shot callbacks stored by Anim_ShowPanel and Anim_HidePanel.
        animCallBack.showAnimCallback = ShowPanelCallback;
        animCallBack.hideAnimCallback = HidePanelCallback;
    }
    private void Update()
    {
        // Multi-touch frames are ignored completely. The state gets no Update and the cooldown
        // flash does not advance.
        if (Input.touchCount > 1)
        {
            return;
        }
        if (currentState == null)
        {
            return;
        }
        currentState.Update();

        SkillCoolDownFlash();
        // Debug shortcut that logs every player input's account name and race at error level.
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            foreach (var item in ClientBattleControllerBase.Instance.playerInputs)
            {
                Debug.LogError($"{item.Key}: {item.Value.ownPlayer.info.playerAccountName}, Race: {item.Value.ownPlayer.info.belongRace}");
            }
        }
    }
    #endregion
    #region BattleInputPanel1 Specific Functions

    protected override void OnShow()
    {
        base.OnShow();

        // Init_Once adds keys to cancelAreaDic with Add, which throws on duplicate keys, so this
        // flag keeps it from running twice.
        if (!initedOnce)
        {
            Init_Once();
            initedOnce = true;
        }

        Init();
    }
    protected override void OnShowAnimation()
    {
        container.SetActive(true);
    }
    private void Init_Once()
    {
        handPanel.InitOnce();
        // The slot deck gets InitBattleCard1 as a callback, so the cards it creates send their
        // drags to this panel's state as well.
        slotCardDeckPanel.InitOnce(InitBattleCard1);

        popupInfoPanel = OverlapUIManager.Instance.GetPanel<BattlePopupInfoPanel>(EUIPanelType.Popup);
        popupInfoPanel.InitOnce();


        InitBattleCard1(skillCard);

        turnTimerObject.Del_WhenTimesUp = WhenTimesUp;

        // Two instances of the same shader, with _GrayScale set to 0 and 1. SetSkillCard swaps
        // between them instead of changing a shared material.
        skillNormalMat = new Material(grayShader);
        skillNormalMat.SetFloat("_GrayScale", 0);

        skillGrayMat = new Material(grayShader);
        skillGrayMat.SetFloat("_GrayScale", 1);

        gameOPCodeDic =  Localizer.getLocalizationInCategory("GOPResultCodeCatrgory");
        // The same time-up handler is registered on the turn timer and the player-info panel, so
        // either one can end the local turn's input.
        playerInfoRootPanel.WhenTimesUp = WhenTimesUp;
    
        #region CancelAreaChecking Setup
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so v[0] and v[2]
        // give the min and max corners. The array is reused for each area after its values are
        // copied into a tuple.
        Vector3[] v = new Vector3[4];
        handCardCancelArea.GetWorldCorners(v);
        cancelAreaDic.Add(EBattleCard1Type.Hand, new DorvimexTuple<float,float,float,float>(v[0].x, v[2].x, v[0].y, v[2].y));

        slotCardCancelArea.GetWorldCorners(v);
        cancelAreaDic.Add(EBattleCard1Type.Slot, new DorvimexTuple<float, float, float, float>(v[0].x, v[2].x, v[0].y, v[2].y));

        skillCancelArea.GetWorldCorners(v);
        cancelAreaDic.Add(EBattleCard1Type.InactiveSkill, new DorvimexTuple<float, float, float, float>(v[0].x, v[2].x, v[0].y, v[2].y));
        // Both skill card types share the skill cancel rectangle, so the check works whether or
        // not the skill is usable.
        cancelAreaDic.Add(EBattleCard1Type.ActiveSkill, new DorvimexTuple<float, float, float, float>(v[0].x, v[2].x, v[0].y, v[2].y));
        #endregion
    }

    /// <summary>
    /// Acts only during the local player's synced turn. It closes the popup that matches the
    /// controller's waiting state, tells the slot deck, and then blocks input. When it is another
    /// player's turn, nothing changes.
    /// </summary>
    void WhenTimesUp()
    {
        if (inputExecutor == null){ return; }
        if (inputExecutor.controller.IS_SYNCING&&inputExecutor.controller.runtimeModel.currentPlayerIndex == inputExecutor.ownPlayer.playerIndex)
        {
            if (inputExecutor.controllerState == EBattleModelState.AcceptInputAction)
            {
                OverlapUIManager.Instance.ClosePopupDirectly<StepControlPanel>();
                OverlapUIManager.Instance.ClosePopupDirectly<PlayerSelectPanel>();
            }
            else if (inputExecutor.controllerState == EBattleModelState.AcceptBuildingWonder)
            {
                OverlapUIManager.Instance.ClosePopupDirectly<BattleWonderBuildPanel>();
            }
            else if (inputExecutor.controllerState == EBattleModelState.AcceptDiscard)
            {
                OverlapUIManager.Instance.ClosePopupDirectly<DiscardPanel>();
            }

            slotCardDeckPanel.WhenTimesUp();

            SetState(new BlockInputState(this));
        }
    }
    void Init()
    {
        hasPlayedEnd = false;
        
        // Every show starts back in StartState, whatever state was left from the last battle.
        SetState(new StartState(this));

        EmojiPanel.SetActive(false);
        slotCardDeckPanel.Init();

        playerInfoRootPanel.Init();
        turnTimerObject.StopCountdown();

        rollDiceImage.SetActive(true);
        cantRollDiceImage.SetActive(false);
        diceStatusPanel.SetActive(false);

        handPanel.Init();

        cardIdxUsedThisTurn.Clear();
        slotCardIdxUsedThisTurn.Clear();

        skillCooldownBlock.fillAmount = 0;
        skillCard.gameObject.SetActive(false);
        skillAfterImageObject.SetActive(false);

        // Fat-finger camera mode follows the saved local setting, and it is turned off when no
        // local data exists.
        if(ClientDataController.Instance.clientLocalData != null)
        {
            if (ClientDataController.Instance.clientLocalData.useFatFinger)
            {
                Camera.main.GetComponent<FatFingerCamera>().SetFatFingerMode();
            }
            else
            {
                Camera.main.GetComponent<FatFingerCamera>().UnSetFatFingerMode();
            }
        }
        else
        {
            Camera.main.GetComponent<FatFingerCamera>().UnSetFatFingerMode();
        }

        rollDiceImage.SetActive(true);
        cantRollDiceImage.SetActive(false);
    }
    /// <summary>
    /// Points all five pointer delegates of a card to this panel's handlers, which pass them to
    /// whatever currentState is at the time. The card's parent is replaced only when a container is
    /// given.
    /// </summary>
    public void InitBattleCard1(BattleCard1 card, GameObject container = null)
    {
        card.Del_BeginDragging = BattleCard1_BeginDragging;
        card.Del_Dragging = BattleCard1_Dragging;
        card.Del_EndDragging = BattleCard1_EndDragging;
        card.Del_OnPointerHold = BattleCard1_OnPointerHold;
        card.Del_OnPointerUp = BattleCard1_OnPointerUp;

        if (container != null)
        {
            card.parent = container;
        }
    }

    /// <summary>
    /// EUIType is read as bit flags. Init alone must match exactly and returns early. Other bits
    /// run in a fixed order, so later steps can override earlier ones: StartTurn|BlockInput first
    /// picks an action or waiting state and then ends in BlockInputState.
    /// </summary>
    public void RefreshUI(EUIType eUIType)
    {
        if (eUIType == EUIType.Init)
        {
            Refresh_InitWhenPlayerSetted();
            return;
        }

        if ((eUIType & EUIType.GameStart) == EUIType.GameStart)
        {
            Refresh_GameStart();
        }

        if ((eUIType & EUIType.StartTurn) == EUIType.StartTurn)
        {
            Refresh_StartTurn();
        }
        if ((eUIType & EUIType.Dice) == EUIType.Dice)
        {
            Refresh_Dice();
        }
        if ((eUIType & EUIType.Hands) == EUIType.Hands)
        {
            Refresh_Hands();
        }
        if ((eUIType & EUIType.Skill) == EUIType.Skill)
        {
            Refresh_Skill();
        }
        if ((eUIType & EUIType.Info) == EUIType.Info)
        {
            Refresh_PlayerInfo();
            SetEmojiPanel();
        }
        if ((eUIType & EUIType.BlockInput) == EUIType.BlockInput)
        {
            Refresh_BlockInput();
        }
        if ((eUIType & EUIType.EndTurn) == EUIType.EndTurn)
        {
            Refresh_EndTurn();
        }
        if ((eUIType & EUIType.GameOver) == EUIType.GameOver)
        {
            Refresh_GameOver();
        }
    }
    protected void Refresh_InitWhenPlayerSetted()
    {
        // Builds the player info views from the model's player list, readies the history bar and
        // hides the options button in tutorials.
        playerInfoRootPanel.Init(inputExecutor.controller.runtimeModel.players);

        var v = OverlapUIManager.Instance.GetPanel<BattleHistoryPopup>(EUIPanelType.Bar);
        v.Prepare();

        Btn_option.SetActive(!isTutorial);
    }
    protected void Refresh_GameStart()
    {

    }
    protected void Refresh_Dice()
    {
        // The roll image is shown only on the local player's turn. Other players see the
        // can't-roll image.
        if (inputExecutor.controller.runtimeModel.currentPlayerIndex == inputExecutor.ownPlayer.playerIndex)
        {
            rollDiceImage.SetActive(true);
            cantRollDiceImage.SetActive(false);
        }
        else
        {
            rollDiceImage.SetActive(false);
            cantRollDiceImage.SetActive(true);
        }

        if (inputExecutor.ownPlayer.diceBuffQueue.Count > 0)
        {
            // Peek does not remove the buff. The sprite shows the queued fixed roll, and any
            // exception while loading it falls back to the generic roll sprite.
            var step = inputExecutor.ownPlayer.diceBuffQueue.Peek().diceValue;

            try
            {
                diceImage.sprite = StaticDataGetter.LoadDiceNum_Roll(step);
            }
            catch
            {
                DorvimexLogger.LogError("No image: step " + step);
                diceImage.sprite = StaticDataGetter.LoadDiceRoll();
            }
        }
        else
        {
            diceImage.sprite = StaticDataGetter.LoadDiceRoll();
        }

        AbilityBuffBase possibleDiceBuff = null;
        // The first Freeze or SleepWalk buff found in the dictionary's order wins. Its class name
        // is the key for the dice status row that gives the icon.
        foreach (var item in inputExecutor.ownPlayer.buffCarrier.buffDictionary.Values)
        {
            if (item.BuffType == EBuffType.Freeze)
            {
                possibleDiceBuff = item;
                break;
            }
            else if (item.BuffType == EBuffType.SleepWalk)
            {
                possibleDiceBuff = item;
                break;
            }
        }
        if (possibleDiceBuff != null)
        {
            DiceStatusExcelEntity statusExcel = DiceStatusExcelManager.Instance.GetDataByID(possibleDiceBuff.GetType().Name);
            diceStatusImage.sprite = StaticDataGetter.LoadDiceStatus(statusExcel.iconName);
            diceStatusPanel.SetActive(true);
        }
        else
        {
            diceStatusPanel.SetActive(false);
        }
    }
    protected void Refresh_Hands()
    {
        var l = inputExecutor.ownPlayer.cardControl.hands.Values.ToList();
        handPanel.RefreshHand(l);
        

        // Asks for one card from the top of the deck. An empty result sends null, so the hand
        // panel can clear the deck-top view.
        var deckTopCard = inputExecutor.ownPlayer.cardControl.Peek_KCards_OnDeck(1);
        if (deckTopCard.Count > 0)
        {
            handPanel.RefreshDeckTopCard(deckTopCard[0]);
        }
        else
        {
            handPanel.RefreshDeckTopCard(null);
        }

       // SlotDeck refresh below
        slotCardDeckPanel.RefreshDeckCards(inputExecutor.ownPlayer.slotDeck.deck.ToList());
    }

    protected void Refresh_PlayerInfo()
    {
        playerInfoRootPanel.Refresh(inputExecutor.controller.runtimeModel.currentPlayerIndex);
    }
    protected void Refresh_BlockInput()
    {
        SetState(new BlockInputState(this));
    }
    protected virtual void Refresh_StartTurn()
    {

        cardIdxUsedThisTurn.Clear();

        // When the executor's own player changes, as in a local multi-seat game, the old hand is
        // cleared instead of merged.
        if (prevOwnerIdx != inputExecutor.ownPlayer.playerIndex)
        {
            handPanel.ForceClearHand();
        }
        prevOwnerIdx = inputExecutor.ownPlayer.playerIndex;

        // The state depends on turn owner and tutorial: own turn gives ActionState or
        // TutorialActionState, and other turns give WaitingOtherPlayersState, or BlockInputState
        // in a tutorial.
        if (inputExecutor.controller.runtimeModel.currentPlayerIndex == inputExecutor.ownPlayer.playerIndex)
        {
            if (isTutorial)
            {
                SetState(new TutorialActionState(this));
            }
            else
            {
                SetState(new ActionState(this));
            }

            OverlapUIManager.Instance.ShowBar<TurnStartEffect>();
            // The turn-start banner gets every player from the data model so it can show cooldown
            // info.
            OverlapUIManager.Instance.GetPanel<TurnStartEffect>(EUIPanelType.Panel).SetCooldownInfo(inputExecutor.controller.dataModel.players);

            rollDiceImage.SetActive(true);
            cantRollDiceImage.SetActive(false);
        }
        else
        {
            if (isTutorial)
            {
                SetState(new BlockInputState(this));
            }
            else
            {
                SetState(new WaitingOtherPlayersState(this));
            }

            rollDiceImage.SetActive(false);
            cantRollDiceImage.SetActive(true);
        }
    }
    protected void Refresh_EndTurn()
    {

    }
    protected void Refresh_Skill()
    {
        skillCard.gameObject.SetActive(true);
        skillAfterImageObject.SetActive(true);

        skillCard.SetSkillIcon(inputExecutor.ownPlayer);
        skillCard.SetCard(inputExecutor.ownPlayer.activeSkillCard, EBattleCard1Type.InactiveSkill);
        skillAfterImage.sprite = StaticDataGetter.LoadActiveSkillIcon(inputExecutor.ownPlayer.characterCard.charCardExcel.activeSkillIconName) ;


        float desiredFill = 0;
        // Fraction of the cooldown that has passed. For example, CD 4 with 1 turn left gives
        // (4-1)/4 = 0.75. A usable skill is forced to 1 below.
        desiredFill = (float)(inputExecutor.ownPlayer.activeSkillCard.CD - inputExecutor.ownPlayer.activeSkillCard.turnLeft) / (float)inputExecutor.ownPlayer.activeSkillCard.CD;

        if (inputExecutor.ownPlayer.activeSkillCard.IsSkillUsable)
        {
            desiredFill = 1;
            skillTurnCount.SetActive(false);
        }
        else
        {
            skillTurnCount.SetActive(true);
            skillTurnCountText.text = inputExecutor.ownPlayer.activeSkillCard.turnLeft.ToString();
        }

        // The animation starts from the fill currently on screen. Any running fill coroutine is
        // stopped so two of them never write the fill at once.
        currentSkillFill = skillCooldownBlock.fillAmount;
        initialSkillFill = currentSkillFill;
        desiredSkillFill = desiredFill;

        if (skillFillCoroutine != null)
        {
            StopCoroutine(skillFillCoroutine);
        }
        skillFillCoroutine = StartCoroutine(C_SkillFillAnimation());

        // The skill card's type follows usability, which also picks which cancel-area key IsUsing
        // checks during a drag.
        skillCard.runtimeType = inputExecutor.ownPlayer.activeSkillCard.IsSkillUsable ? EBattleCard1Type.ActiveSkill : EBattleCard1Type.InactiveSkill;
    }

    /// <summary>
    /// Moves the fill toward the target at a speed set so the full change takes skillFillTime
    /// seconds. For example, 0.25 to 0.75 over 0.66 s is about 0.76 per second. Clamping lands
    /// exactly on the target, which ends the loop.
    /// </summary>
    IEnumerator C_SkillFillAnimation()
    {
        while (currentSkillFill != desiredSkillFill)
        {
            if (currentSkillFill < desiredSkillFill)
            {
                currentSkillFill += Time.deltaTime * (desiredSkillFill - initialSkillFill) / skillFillTime;
                // Only the upper bound matters here. It stops an overshoot so the equality check
                // in the loop can end.
                currentSkillFill = Mathf.Clamp(currentSkillFill, currentSkillFill, desiredSkillFill);
            }
            else
            {
                currentSkillFill -= Time.deltaTime * (initialSkillFill - desiredSkillFill) / skillFillTime;
                currentSkillFill = Mathf.Clamp(currentSkillFill, desiredSkillFill, currentSkillFill);
            }

            skillCooldownBlock.fillAmount = currentSkillFill;
            skillAfterImage.fillAmount = currentSkillFill;

            // Triggers are reset and set on every frame. Only a fill of exactly 1 plays Active,
            // and any lower value keeps Cooldown set.
            if (currentSkillFill == 1)
            {
                skillIconAnim.ResetTrigger("Cooldown");
                skillIconAnim.SetTrigger("Active");
            }
            else
            {
                skillIconAnim.ResetTrigger("Active");
                skillIconAnim.SetTrigger("Cooldown");
            }
            yield return null;
        }
    }
    /// <summary>
    /// Called each Update. The flash sweeps clockwise while the elapsed time stays below the
    /// current fill and below 0.95, then hides. For example, with fill 0.5 and interval 1 it turns
    /// for 0.5 s, stays hidden until the time passes 1.5 s, and then restarts from zero.
    /// </summary>
    private void SkillCoolDownFlash()
    {
        if (skillFlashTime <= skillCooldownBlock.fillAmount &&
            skillFlashTime < coolDownFlashMax)
        {
            // Vector3.back points along negative z, so rising time turns the flash clockwise by
            // 360 * time * speed degrees.
            skillCooldownFlash.localEulerAngles = Vector3.back * 360 * skillFlashTime * skillCoolDownFlashSpeed;
        }
        else
        {
            skillCooldownFlash.gameObject.SetActive(false);

            if (skillFlashTime > skillCooldownBlock.fillAmount + skillCoolDownFlashInterval)
            {
                skillFlashTime = 0;
                skillCooldownFlash.localEulerAngles = Vector3.zero;
                skillCooldownFlash.gameObject.SetActive(true);
            }
        }

        skillFlashTime += Time.deltaTime;
    }

    protected void Refresh_GameOver()
    {
        // Shuts down every sub-panel and popup, disables the dice, clears the tutorial flag and
        // blocks all further input.
        playerInfoRootPanel.OnGameOver();
        slotCardDeckPanel.OnGameOver();
        handPanel.OnGameOver();
        
        popupInfoPanel.Hide();

        OverlapUIManager.Instance.ClosePopupDirectly<BattleOptionPanel>();

        skillCard.gameObject.SetActive(false);
        skillAfterImageObject.SetActive(false);
        SetDice(false);

        isTutorial = false;

        SetState(new BlockInputState(this));

    }
    public void SetState(BattleInputPanel1StateBase state)
    {
        currentState = state;
    }
    public void SetDice(bool isEnabled)
    {
        diceButton.SetInteractable(isEnabled);
    }
    public void SetSkillCard(bool isEnabled)
    {
        // Swaps only the skill image's material between the two instances made in Init_Once, so it
        // needs Init_Once to have run.
        skillCard.skillImage.material = (isEnabled) ? skillNormalMat : skillGrayMat;
    }
    #endregion
    #region Click Functions and callback
    //from step control
    public void OnWaitingPlayerSelectionInput(List<PlayerBase> targetPlayers)
    {
        // Get PlayerSelectPanel, Init it, pass in list of player and self.
        var panel = OverlapUIManager.Instance.GetPanel<PlayerSelectPanel>(EUIPanelType.Popup);
        // The panel gets the candidates, the local player and a callback. The callback closes the
        // popup and passes the index to the current state.
        panel.SetData(targetPlayers, inputExecutor.ownPlayer, OnPlayerSelectionCallback);

        OverlapUIManager.Instance.Popup<PlayerSelectPanel>();
    }
    private void OnPlayerSelectionCallback(int idx)
    {
        OverlapUIManager.Instance.ClosePopup<PlayerSelectPanel>();
        currentState.OnPlayerSelected(idx);
    }

    public void OnWaitingWonderTypeSelectionInput(WonderBehavior wonderBeh, AbstractCardBase card)
    {
        bool isIncludeSelf = false;
        // Exact type comparison, so only ReconstructionCard itself, not a subclass, lets the
        // player pick their own wonder.
        if (card.GetType() == typeof(ReconstructionCard))
        {
            isIncludeSelf = true;
        }

        var panel = OverlapUIManager.Instance.PopupDirectly<BattleWonderBuildPanel>();

        // Allowed wonder types come from the arena data. The callback passes on only the chosen
        // type, not the index or level.
        panel.SetData(wonderBeh.wonder.index,wonderBeh.wonder.level, WonderActionGetter.Instance.getAllowWonderType(inputExecutor.controller.dataModel.arenaData), OnWonderSelectionCallback, isIncludeSelf);
    }
    private void OnWonderSelectionCallback(int index, EWonderType wonderType, int nextLevel)
    {
        OverlapUIManager.Instance.ClosePopupDirectly<BattleWonderBuildPanel>();

        currentState.OnWonderSelected(wonderType);
    }

    public void OnWaitingStepControlInput()
    {
        // Popup returns the panel, which gets its callback after it is opened.
        var panel = OverlapUIManager.Instance.Popup<StepControlPanel>();
        panel.SetData(OnStepControlCallback);
    }
    public void OnStepControlCallback(int step)
    {
        OverlapUIManager.Instance.ClosePopup<StepControlPanel>();

        // The state turns the chosen step count into an action. The popup is closed first, so a
        // state change inside will not leave it open.
        currentState.OnStepControlled(step);
    }

    public void OnWaitingDiscardInput(List<AbstractRichCardBase> handCards)
    {
        var panel = OverlapUIManager.Instance.Popup<DiscardPanel>();
        // The local player is passed as the owner here, while OnWaitingDiscard passes the target
        // player instead.
        panel.SetData(handCards, inputExecutor.ownPlayer, OnDiscardCallback);
    }
    private void OnDiscardCallback(int cardIndex)
    {
        Debug.Log("OnDiscardCallback " + cardIndex + " " + currentState);

        OverlapUIManager.Instance.ClosePopup<DiscardPanel>();

        currentState.OnDiscardSelected(cardIndex);

        // Hands are redrawn right after the state handles the discard, so the removed card leaves
        // the view without waiting for a data refresh.
        Refresh_Hands();


    }

    public void OnClick_RollDice()
    {
        if (inputExecutor == null) { return; }

        // The state returns a result for each attempt. It is only logged here, and any effects
        // come from the state itself.
        DorvimexLogger.Log(currentState.RollDice());

    }

    public void OnClick_BuyCardFromDeck()
    {
        if (inputExecutor == null) { return; }
        DorvimexLogger.Log(currentState.BuyCardFromDeck());
    }

    public void OnClick_FatFinger(bool bo)
    {
        if (!bo)
        {
            Camera.main.GetComponent<FatFingerCamera>().UnSetFatFingerMode();
        }
        else
        {
            Camera.main.GetComponent<FatFingerCamera>().SetFatFingerMode();
        }
    }
    public void OnClick_DiscardSlotDeckCard()
    {
        if (inputExecutor == null) { return; }

        // Sells the first slot-deck card by its control index through the executor's hand-selling
        // path, with the flag set to true. Nothing happens when the slot deck is empty.
        if (inputExecutor.ownPlayer.GetSlotDeckFirstCard() != null)
        {
            inputExecutor.SellCardFromHands(inputExecutor.ownPlayer.GetSlotDeckFirstCard().controlIndex, true);
        }

    }
    #endregion
    #region Drag Callback Binding
    /// <summary>
    /// Each handler below passes on to whatever state is current when the event fires, so dragging
    /// behaves differently in action, waiting and blocked states.
    /// </summary>
    private void BattleCard1_BeginDragging(BattleCard1 cardBeh)
    {
        currentState.BeginDragging(cardBeh);
    }
    private void BattleCard1_Dragging(BattleCard1 cardBeh)
    {
        currentState.Dragging(cardBeh);
    }
    private void BattleCard1_EndDragging(BattleCard1 cardBeh)
    {
        currentState.EndDragging(cardBeh);
    }
    private void BattleCard1_OnPointerHold(BattleCard1 cardBeh)
    {
        currentState.OnPointerHold(cardBeh);
    }
    private void BattleCard1_OnPointerUp(BattleCard1 cardBeh)
    {
        currentState.OnPointerUp(cardBeh);
    }
    #endregion
    #region Emoji Functions
    /// <summary>
    /// The order maps child index to emoji type name for both creating and re-skinning buttons. MAX
    /// is the count, 7, which the child-count check relies on.
    /// </summary>
    protected enum EmojiList
    {
        Happy,
        Angry,
        Evil,
        Idle,
        Mess,
        Sad,
        Shock,
        MAX
    };
    
    public void SetEmojiPanel()
    {
        PlayerBase self = inputExecutor.ownPlayer;
        var char_name = self.characterCard.cardBaseExcel.imageName;


        // With fewer than 7 children the buttons are built from the character's emoji rows.
        // Otherwise the existing buttons only get new sprites for the current character.
        if (emojiTrans.childCount < 7)  // Create Emoji
        {
            var excel = EmojiRelatedExcelManager.Instance.GetList.FindAll(x => {
                return x.CharacterType == char_name;
            });
            for (int x = 0; x < (int)EmojiList.MAX; x++)
            {
                // Each button's ID comes from the row whose emojiType matches the enum name. The
                // string is copied per loop pass so each click closure keeps its own ID.
                var id = excel.Find(y => {
                    return y.emojiType == ((EmojiList)x).ToString();
                }).ID;

                var b = Instantiate(emojiButton, emojiTrans);
                b.transform.localScale = Vector2.one;
                b.transform.GetComponent<Image>().sprite = StaticDataGetter.LoadEmojiSprite(char_name, ((EmojiList)x).ToString());
                b.SetActive(true);
                var k = id.ToString();

                b.GetComponent<ButtonAnimationComponent>().SetInteractable(() =>
                {
                    OnClick_Emoji(k);
                }, true, true);
            }
        }
        else     // Set Emoji
        {
            List<Transform> transformList = new List<Transform>();
            foreach (Transform i in emojiTrans)
            {
                transformList.Add(i);
            }
            for (int i = 0; i < transformList.Count; i++)
            {
                // Child order matches creation order, so child i gets the sprite for EmojiList
                // value i.
                transformList[i].GetComponent<Image>().sprite = StaticDataGetter.LoadEmojiSprite(char_name, ((EmojiList)i).ToString());
            }

        }
        // The template button is hidden after it is copied, so it never shows among the real
        // buttons.
        emojiButton.SetActive(false);

    }
    public void OnClick_EmojiPanel()
    {
        EmojiPanel.SetActive(!EmojiPanel.activeInHierarchy);
    }
    public void HideEmojiPanel()
    {
        EmojiPanel.SetActive(false);
    }
    public void OnClick_Emoji(string emojiIndex)
    {
        // An empty ID sends nothing.
        if(emojiIndex == string.Empty) { return; }
        // Only the two exact online controller types send the emoji to the server. Any other
        // controller shows it locally at the player's seat.
        if (inputExecutor.controller.GetType() == typeof(ClientConnectBattleController)||
            inputExecutor.controller.GetType() == typeof(ClientReConnectBattleController))
        {
            ConnectionController.Instance.SendPlayerPassEmojiRequest(emojiIndex);
        }
        else
        {
            DisplayerHandler.Instance.SetEmojiWindow(inputExecutor.ownPlayer.playerIndex, emojiIndex);
        }
    }
    #endregion

    #region ConcedeFunction

    public void OnClick_Concede()
    {
        var c = inputExecutor.controller;
        // CheckConcede returns null when conceding is not allowed. In that case nothing happens
        // and the options panel stays open.
        ConcedePIAction verifyPIAction = c.CheckConcede(inputExecutor.ownPlayer.playerIndex, c.dataModel);

        if (verifyPIAction != null)
        {
            var gameOverDA = new PreGameOverDA();
            // The concede goes through the player's own input entry in the controller, and the
            // options popup closes only when it reports Success.
            GameOPResultCode resultCode = c.playerInputs[inputExecutor.ownPlayer.playerIndex].Concede(inputExecutor.ownPlayer.playerIndex);
            
            if (resultCode == GameOPResultCode.Success)
            {
                OverlapUIManager.Instance.ClosePopupDirectly<BattleOptionPanel>();
            }
        }
    }
    public void OnClick_Setting()
    {
        OverlapUIManager.Instance.PopupDirectly<BattleOptionPanel>();
    }
    #endregion


    public void OnClick_ToggleOutline()
    {
        // Flips the outline camera each call, so the first call turns it off if it starts enabled.
        Camera.main.GetComponent<OutlineDrawing>().TempCam.enabled = !Camera.main.GetComponent<OutlineDrawing>().TempCam.enabled;
    }


    #region IBattleInputReciever
    /// <summary>
    /// Unlike the other callbacks, this one always replaces the stored executor before asking the
    /// state to begin taking actions.
    /// </summary>
    void IBattleInputReciever.OnWaitingActions(UnityBattleInputExecutorBase input)
    {
        inputExecutor = input;
        currentState.OnWaitingAction();
    }

    void IBattleInputReciever.OnWaitingDirectionInput(UnityBattleInputExecutorBase input, PlayerBase targetPlayer, List<EDirection> direction)
    {
        inputExecutor = input;

        // The cast assumes a client controller, which can look up the character's scene object to
        // anchor the direction picker on.
        var controller = (ClientBattleControllerBase) input.controller;
        var charBeh = controller.GetCharacter(targetPlayer.playerIndex);

        WorldFlatUIManager.Instance.CreateBattleSelectPanel(charBeh.gameObject, direction, OnDirectionCallback);
    }
    private void OnDirectionCallback(EDirection direction)
    {
        // The chosen direction goes straight to the executor, not through currentState. The result
        // is only logged.
        var result =  inputExecutor.chooseDirectionPlayerInput(direction);
        DorvimexLogger.Log("OnClickDirection result = " + result);
    }

    void IBattleInputReciever.OnRefreshData(UnityBattleInputExecutorBase input, EUIType eUIType)
    {
        // The first executor that arrives is kept, and later refresh calls do not replace it.
        if (inputExecutor == null)
        {
            inputExecutor = input;
        }

        RefreshUI(eUIType);
    }

    void IBattleInputReciever.OnWaitingBuildWonder(UnityBattleInputExecutorBase input, SelectBuildWonderDA da)
    {
        if (inputExecutor == null)
        {
            inputExecutor = input;
        }

        var panel = OverlapUIManager.Instance.PopupDirectly<BattleWonderBuildPanel>();
        panel.SetData(da, OnWonderBuildCallback);

    }
    private void OnWonderBuildCallback(int wonderIndex, EWonderType wonderType, int level)
    {
        OverlapUIManager.Instance.ClosePopupDirectly<BattleWonderBuildPanel>();
        // The popup closes before the build request, and the result is only logged.
        var result = inputExecutor.buildWonder(wonderIndex, wonderType, level);
        DorvimexLogger.Log("OnWonderBuildCallback result = " + result);
    }

    void IBattleInputReciever.OnWaitingDiscard(UnityBattleInputExecutorBase input, PlayerBase targetPlayer, SelectDiscardDA da)
    {
        if (inputExecutor == null)
        {
            inputExecutor = input;
        }

        var panel = OverlapUIManager.Instance.Popup<DiscardPanel>();

        // The shown cards are always the local player's hand, while targetPlayer is passed to the
        // panel.
        var handCards = inputExecutor.ownPlayer.cardControl.hands.Values.ToList();

        panel.SetData(handCards, targetPlayer, OnDiscardCallback);
    }

    void IBattleInputReciever.OnRefreshTurnTime(int playerIndex, float turnTime)
    {
        // Only the local player's turn runs the visible countdown, and any other player's turn
        // stops it. This needs inputExecutor to be set already.
        if (playerIndex == inputExecutor.ownPlayer.playerIndex)
        {
            turnTimerObject.StartCountdown(turnTime);
        }
        else
        {
            turnTimerObject.StopCountdown();
        }
    }

    void IBattleInputReciever.OnAddHistory(BattleHistory history)
    {
        // A clearing entry empties the history first, so the same entry can reset the list and
        // then add new rows.
        if (history.isClear)
        {
            OverlapUIManager.Instance.GetPanel<BattleHistoryPopup>(EUIPanelType.Bar).ClearData();
        }

        // Caster and receiver add separate rows, so an entry with both adds two.
        if (history.caster != null)
        {
            OverlapUIManager.Instance.GetPanel<BattleHistoryPopup>(EUIPanelType.Bar).AddBehavior(history);
        }
        if (history.receiver != null)
        {
            OverlapUIManager.Instance.GetPanel<BattleHistoryPopup>(EUIPanelType.Bar).AddTarget(history);
        }
    }
    #endregion

    /// <summary>
    /// Returns false, meaning cancel, only when the point lies inside the rectangle for that card
    /// type, edges included. Types with no rectangle always count as in use.
    /// </summary>
    public bool IsUsing(Vector3 mousePos, EBattleCard1Type runtimeType)
    {
        if (cancelAreaDic.ContainsKey(runtimeType) && 
            mousePos.x >= cancelAreaDic[runtimeType].item1 && 
            mousePos.x <= cancelAreaDic[runtimeType].item2 && 
            mousePos.y >= cancelAreaDic[runtimeType].item3 && 
            mousePos.y <= cancelAreaDic[runtimeType].item4)
        {
            return false;
        }
        return true;
    }

    public void Anim_ShowPanel(Action callBackFinish = null)
    {
        // Stores a one-shot callback, and a second call before the clip ends replaces it.
        // ShowPanelCallback runs it and then clears it.
        ShowCallBackFinish = callBackFinish;
        anim.SetTrigger("Show");
    }

    private void ShowPanelCallback()
    {
        // It is cleared after it runs, so an extra animation event does not run the callback
        // twice.
        if (ShowCallBackFinish == null) { return; }
        ShowCallBackFinish();
        ShowCallBackFinish = null;
    }

    public void Anim_HidePanel(Action callBackFinish = null)
    {
        // Works the same as Anim_ShowPanel, using the Hide trigger and its own callback slot.
        HideCallBackFinish = callBackFinish;
        anim.SetTrigger("Hide");
    }

    private void HidePanelCallback()
    {
        if (HideCallBackFinish == null) { return; }
        HideCallBackFinish();
        HideCallBackFinish = null;
    }
}
