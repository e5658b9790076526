/*
 * Runs the reward-reveal popup as a click-driven state machine over a list of reward slots.
 * InitData resets the child panels and takes a snapshot of the reward keys. After the show
 * animation the map jumps, and its callback enables clicks. The first click shakes the chest. The
 * shake callback opens the slot panel and reveals the first reward, and each later click reveals
 * one more until the summary appears. Once the summary signals FinishShowing, or after a skip, the
 * next click runs Onclick_FinishOpen, which resets the animations and then either reports the
 * chest or closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using UnityEngine.EventSystems;

public class GetRewardPanel : UIPopupBase,IPointerClickHandler
{
    /// <summary>
    /// Stage of the reveal. Onclick_Chest acts only in Start and ShowSingleSlot, so clicks in any
    /// other stage fall to default and do nothing.
    /// </summary>
    private enum ChestState
    {
        Start,
        ShowTotalSlots,
        ChooseSelectableCard,
        ShowSingleSlot,
        FinishPage
    }

    public GetReward_Chest chest;
    public GetReward_MapAndChest mapAndChest;
    public GetReward_SingleFinalPanel singleFinalPanel;
    public GetReward_TotalFinalPanel totalFinalPanel;
    public GetReward_TotalSlotPanel totalSlotPanel;

    public ButtonAnimationComponent finishButton;
    public ButtonAnimationComponent skipButton;

    private ChestEssentialRewardData incomeReward;
    PlayerSeleteOrChangeForChest playerSelect;

    /// <summary>
    /// Keys of chestRewardDBTable in the dictionary's enumeration order, taken once per InitData;
    /// nowIndex is the position of the next key to reveal.
    /// </summary>
    private List<int> keyOfSlots;
    private int nowIndex;

    /// <summary>
    /// isClickable gates every pointer click; clickToFinish switches a click from revealing rewards
    /// to closing the popup.
    /// </summary>
    private bool isClickable = false;
    private bool clickToFinish = false;

    ChestState myState;

    private System.Action AfterConfirm = null;

    public override bool AutoHideByBlackBackground
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Set by InitData: true sends the finish-open request on close, false just closes the popup.
    /// </summary>
    private bool isChestReward = true; 

    /// <summary>
    /// Converts a generic reward list into chest-reward form. Only SpecificCard entries are kept,
    /// each under a running key 0, 1, 2 with its card ID in a one-entry selectable table under the
    /// same key. For example, [card 12 x3, another type, card 40 x1] gives keys 0 and 1.
    /// chestBaseData is not set here, and GetReward_Chest.Init skips sprite loading when it is
    /// null.
    /// </summary>
    public void InitData(FinalRewardData incomeReward, Action AfterConfirm = null)
    {
        var thisData = new ChestEssentialRewardData
        {
            chestRewardDBTable = new Dictionary<int, SingleChestEssentialReward>()
        };

        var itemCount = 0;

        foreach (var i in incomeReward.rewards)
        {            
            switch (i.rewardType)
            {
                case FinalRewardType.SpecificCard:
                    var singleCard = new SingleChestEssentialReward();
                    singleCard.rewardData = new ChestRewardDBEntity();
                    singleCard.rewardData.TypeOfReward = IntermediateRewardType.specificCard;
                    singleCard.selectableCardTable = new Dictionary<int, ChestSelectableRewardDBEntity>();
                    var cardData = new ChestSelectableRewardDBEntity
                    {
                        CardID = i.intParam
                    };
                    singleCard.selectableCardTable.Add(itemCount, cardData);
                    singleCard.rewardData.NumberOfData = i.quantity;

                    thisData.chestRewardDBTable.Add(itemCount, singleCard);

                    itemCount++;

                    break;
                default:
                    break;
            }
        }

        InitData(thisData, AfterConfirm, false);
    }

    /// <summary>
    /// Resets every panel, flag and index so the same popup can be reused, then wires the child
    /// callbacks that drive the later stages.
    /// </summary>
    public void InitData(ChestEssentialRewardData incomeReward, Action AfterConfirm = null, bool isChestReward = true)
    {
        ConnectionController.Instance.commandCanRunImmediately = false;
        this.AfterConfirm = AfterConfirm;
        this.isChestReward = isChestReward;
        isClickable = false;
        clickToFinish = false;
        singleFinalPanel.gameObject.SetActive(false);
        totalFinalPanel.gameObject.SetActive(false);
        finishButton.gameObject.SetActive(false);
        totalSlotPanel.gameObject.SetActive(false);
        skipButton.gameObject.SetActive(false);


        nowIndex = 0;
        myState = ChestState.Start;
        this.incomeReward = incomeReward;
        keyOfSlots = new List<int>(incomeReward.chestRewardDBTable.Keys);

        playerSelect = new PlayerSeleteOrChangeForChest();

        chest.Init(incomeReward.chestBaseData);

        InitChestCallBack();
        InitFinalPageCallBack();
        InitTotalSlotCallBack();
        InitMapCallBack();
        FenleLin.AudioManager.Instance.PlayEmptyMusic();
    }

    public void ConfirmButton()
    {
        ConnectionController.Instance.SendFinishOpenChestRequest(incomeReward.chestBaseData.Key, playerSelect);
    }

    public override void OnShowAnimationOver()
    {
        base.OnShowAnimationOver();

        mapAndChest.StartJump();

        FenleLin.AudioManager.Instance.PlaySound(SoundEvent.ChestEnter);
    }

    private void InitMapCallBack()
    {
        // Reached when the map's jump animation ends: only now do clicks count, the chest starts
        // its idle shake and skip appears.
        mapAndChest.jumpFinishCallback = () =>
        {
            isClickable = true;

            chest.FinishMoving();

            skipButton.gameObject.SetActive(true);
        };
    }

    private void InitChestCallBack()
    {
        chest.shakeFinishCallback = ShowTotalSlotsPanel;
    }

    private void InitFinalPageCallBack()
    {
        // After the summary has populated, the next click closes the popup; both buttons are
        // hidden so closing goes through OnPointerClick.
        totalFinalPanel.FinishShowing = () =>
        {
            clickToFinish = true;
            finishButton.gameObject.SetActive(false);
            skipButton.gameObject.SetActive(false);
        };
    }

    private void InitTotalSlotCallBack()
    {
        // Sets the state back to ShowSingleSlot, the only path in this class out of
        // ChooseSelectableCard.
        totalSlotPanel.FadeInCallBack = () =>
        {
            myState = ChestState.ShowSingleSlot;
        };
    }

    public void Onclick_Chest()
    {
        Debug.Log(myState);
        switch (myState)
        {
            // First click: further clicks are blocked until the shake ends and ShowTotalSlotsPanel
            // enables them again.
            case ChestState.Start:
                myState = ChestState.ShowTotalSlots;
                chest.ShakeAndShowTotalSlot();

                FenleLin.AudioManager.Instance.PlaySound(SoundEvent.ChestFirstOpen);

                isClickable = false;
                break;
            case ChestState.ShowTotalSlots:
                break;
            case ChestState.ShowSingleSlot:
                chest.PopAnim();

                if(nowIndex < keyOfSlots.Count)
                {
                    totalSlotPanel.StartAnim();

                    // Count left after this reveal: with 3 slots, nowIndex 0 shows 2 and nowIndex
                    // 2 shows 0.
                    totalSlotPanel.SetText(keyOfSlots.Count - 1 - nowIndex);

                    switch (incomeReward.chestRewardDBTable[keyOfSlots[nowIndex]].rewardData.TypeOfReward)
                    {
                        case IntermediateRewardType.specificCard:
                            singleFinalPanel.Init(incomeReward.chestRewardDBTable[keyOfSlots[nowIndex]]);
                            break;
                        // Selectable cards don't open the single panel; later clicks fall to
                        // default until FadeInCallBack restores ShowSingleSlot.
                        case IntermediateRewardType.selectableCard:
                            myState = ChestState.ChooseSelectableCard;
                            break;
                        default:
                            singleFinalPanel.Init(incomeReward.chestRewardDBTable[keyOfSlots[nowIndex]]);
                            break;
                    }
                    nowIndex++;

                    FenleLin.AudioManager.Instance.PlaySound(SoundEvent.ChestSingleGet);
                }
                else
                {
                    // Reached when nowIndex equals the slot count, and at once for an empty table.
                    // Clicks stay routed here, ignored in FinishPage, until FinishShowing sets
                    // clickToFinish.
                    totalSlotPanel.gameObject.SetActive(false);
                    myState = ChestState.FinishPage;
                    singleFinalPanel.gameObject.SetActive(false);
                    totalFinalPanel.Init(incomeReward);

                    FenleLin.AudioManager.Instance.PlaySound(SoundEvent.ChestFinish);
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shake callback: the state is set first so the direct Onclick_Chest call reveals the first
    /// reward without waiting for a click.
    /// </summary>
    private void ShowTotalSlotsPanel()
    {
        isClickable = true;
        totalSlotPanel.ShowTotalSlotsPanel(keyOfSlots.Count, chest.transform.position);
        myState = ChestState.ShowSingleSlot;
        Onclick_Chest();
    }

    public void Onclick_FinishOpen()
    {
        AfterConfirm?.Invoke();

        chest.Finish();
        mapAndChest.Finish();
        singleFinalPanel.Finish();

        // Only chest openings report back with the chest key; rewards converted from
        // FinalRewardData just close.
        if (isChestReward)
        {
            ConnectionController.Instance.SendFinishOpenChestRequest(incomeReward.chestBaseData.Key, playerSelect);
        }
        else
        {
            OverlapUIManager.Instance.ClosePopupDirectly<GetRewardPanel>();
        }
        FenleLin.AudioManager.Instance.PlayMainMusic();
    }

    /// <summary>
    /// Jumps to the summary from any stage; clickToFinish is already set, so even a click before
    /// the summary populates closes the popup.
    /// </summary>
    public void OnClick_Skip()
    {
        isClickable = true;
        clickToFinish = true;
        chest.Skip();
        totalSlotPanel.gameObject.SetActive(false);
        myState = ChestState.FinishPage;
        singleFinalPanel.gameObject.SetActive(false);
        totalFinalPanel.Init(incomeReward);

        FenleLin.AudioManager.Instance.PlaySound(SoundEvent.ChestFinish);
    }

    /// <summary>
    /// Ignored until the jump ends; reveals rewards while clickToFinish is false, and closes after
    /// that.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClickable)
        {
            if (!clickToFinish)
            {
                Onclick_Chest();
            }
            else
            {
                Onclick_FinishOpen();
            }
        }
    }

    private void FinishSingleOpen()
    {

    }
}
