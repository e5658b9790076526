/*
 * Drives one chest slot in the chest UI. Init resets every panel, then shows the set that matches
 * the chest's state: empty, idle, counting down or finished. The chest type's data supplies the
 * closed sprite and the required opening time, which is compared with the time elapsed since
 * ChestStartTime. While the countdown panel is visible, Update refreshes the remaining time and
 * diamond cost. A click either asks the server to open a finished chest or shows the chest info
 * popup.
 */
using Dorvimex.Core;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChestScript : MonoBehaviour {
    public Image BGImage, ChestImage;
    public GameObject CountDownPanel, NotCountingTopPanel, NoOneElseIsCountingPanel;
    public GameObject HasChestObject, NoChestObject;
    public GameObject AlreadyCountingBotPanel, CountFinishBotPanel, NotCountingBotPanel;
    public GameObject FlashCover;
    public Text countDownText, requireTimeText, requireDiamondText, arenaLvText;
    public CanvasGroup canvasGroup;
    /// <summary>
    /// Chest record shown in this slot; both null and a chest whose status is IsOpening are drawn
    /// as an empty slot.
    /// </summary>
    public ChestDBEntity myChest;

    Image buttonImage;
    /// <summary>
    /// Full opening duration of this chest type, set in Init only when a chest is present; every
    /// elapsed-time check compares against it.
    /// </summary>
    TimeSpan requireTime;
    Sprite closeImage, openImage;
    double remainingSeconds;
    bool countDownFinish;

    Animator anim;

    // Use this for initialization

    public void Init(ChestDBEntity chest) {
        anim = GetComponent<Animator>();
        myChest = chest;
        // Every panel is hidden first, so Init rebuilds the slot from a blank state even when it
        // runs again on the same object.
        HideAllGameObject();
        FlashCover.SetActive(false);
        if (myChest == null ||
            myChest.ActiveStatus == EChestActiveStatus.IsOpening) {
            ShowEmptyExcel();
        }
        else {
            Dorvimex.Game.Entity.ChestMainExcelEntity data = Dorvimex.Game.Entity.ChestMainExcelManager.Instance.GetDataByID(chest.ChestTypeID);
            ChestImage.sprite = StaticDataGetter.LoadUIChestSprite(data.closeImageName);
            requireTime = data.requireTime;
            ShowCertainObject(chest.ActiveStatus);
        }
    }

    void HideAllGameObject() {
        CountDownPanel.SetActive(false);
        NotCountingTopPanel.SetActive(false);
        NoOneElseIsCountingPanel.SetActive(false);
        HasChestObject.SetActive(false); NoChestObject.SetActive(false);
        AlreadyCountingBotPanel.SetActive(false); CountFinishBotPanel.SetActive(false); NotCountingBotPanel.SetActive(false);
        canvasGroup.interactable = true; canvasGroup.alpha = 1;
    }

    void ShowCertainObject(EChestActiveStatus state) {
        HasChestObject.SetActive(true);
        // Only Cycle_Idle and Cycle_Countdown add their own panels; any other status leaves just
        // HasChestObject shown.
        switch (state) {
            case EChestActiveStatus.Cycle_Idle:
                NotCountingTopPanel.SetActive(true);
                NotCountingBotPanel.SetActive(true);
                InitNotCountChest();
                break;
            case EChestActiveStatus.Cycle_Countdown:
                InitCountChest();
                break;
        }
    }

    void ShowEmptyExcel() {
        GetComponent<ButtonAnimationComponent>().SetInteractable(false);
        NoChestObject.SetActive(true);
        BGImage.sprite = StaticDataGetter.LoadUIChestSprite("BtnTransparentNoVer");
    }

    void InitNotCountChest() {
        BGImage.sprite = StaticDataGetter.LoadUIChestSprite("BtnTransparentNoVer");
        // Asks the chest popup panel whether any chest is already counting down; the hint panel
        // appears only when none is.
        if (!OverlapUIManager.Instance.GetPanel<MainChestPanel>(EUIPanelType.Popup).CheckSomeChestIsCounting())
            NoOneElseIsCountingPanel.SetActive(true);
        requireTimeText.text = TimeControl.GetTimeFormatLong(requireTime, false);
        arenaLvText.GetComponent<LocalizationWithParam>().Init(new string[] { myChest.ArenaLv.ToString() });
    }

    void InitCountChest() {
        FlashCover.SetActive(true);
        // With a 3 h requirement and a start 2 h ago, the chest keeps counting; with a start 4 h
        // ago, it goes straight to the finished look.
        TimeSpan timeSpent = TimeControl.GetNowTime() - myChest.ChestStartTime;
        if (timeSpent >= requireTime) {
            CountDownFinish();
            // Returning here leaves CountDownPanel hidden, so Update never ticks a chest that is
            // already done.
            return;
        }
        else
            CountDownPanel.SetActive(true);
        AlreadyCountingBotPanel.SetActive(true);
        BGImage.sprite = StaticDataGetter.LoadUIChestSprite("BtnTransparentGreenVer");
    }

    void CountDownFinish() {
        anim.SetTrigger("Pop");
        BGImage.sprite = StaticDataGetter.LoadUIChestSprite("BtnTransparentYellowVer");
        CountDownPanel.SetActive(false);
        AlreadyCountingBotPanel.SetActive(false);
        CountFinishBotPanel.SetActive(true);
    }

    void Update() {
        // An active countdown panel marks a counting slot; idle, empty and finished slots skip all
        // work here.
        if (CountDownPanel.activeSelf) {
            remainingSeconds = (requireTime - (TimeControl.GetNowTime() - myChest.ChestStartTime)).TotalSeconds;
            if (remainingSeconds >= 0) {
                TimeSpan remainingTime = (requireTime - (TimeControl.GetNowTime() - myChest.ChestStartTime));
                countDownText.text = TimeControl.GetTimeFormatShort(remainingTime, true);
                // Cost rounds up per started block of ONE_DIAMOND_FOR_MINUTE minutes: 90.5 minutes
                // left at 10 minutes per diamond gives Ceiling(9.05) = 10.
                int remainingDiamonds = (int)Math.Ceiling(remainingTime.TotalMinutes / GameDefinitions.Instance.ONE_DIAMOND_FOR_MINUTE);
                requireDiamondText.text = remainingDiamonds.ToString();
            }
            else
                ConnectionController.Instance.UpdateChestList();
        }
    }

    public void Onclick_Me() {
        // A counting chest whose time has fully elapsed is opened by a server request keyed by the
        // chest's Key; every other case, including a chest still counting, opens the info popup.
        if (myChest.ActiveStatus == EChestActiveStatus.Cycle_Countdown) {
            TimeSpan timeSpent = TimeControl.GetNowTime() - myChest.ChestStartTime;
            if (timeSpent >= requireTime) {
                ConnectionController.Instance.SendOpenChestRequest(myChest.Key);
                return;
            }
        }
        OverlapUIManager.Instance.PopupDirectly<ChestInfoPanel>(null, false).Init(gameObject, myChest);
    }
}
