/*
 * Top bar showing the player's level, experience, money and diamonds. OnShowOver clears the
 * scrolling counters and copies the values from the player entity received from the server. The
 * reward overloads instead fly a convergence effect from a start point to the matching icon and
 * raise the shown number by the reward amount, so the displayed totals can differ from the entity
 * until the next full refresh. Resource-bar clicks open a description popup anchored to the
 * matching entry.
 */
using Dorvimex.Game;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Data;
using UnityEngine.Serialization;

public class NewPlayerDataBarPanel : UIBarBase {
    /// <summary>
    /// Assigned in Awake, so it is null until the bar has woken.
    /// </summary>
    public static NewPlayerDataBarPanel Instance;

    public Text levelText;
    public Text expText;
    public Text moneyText;
    public Text diamondText;
    public UI_ScrollingNumber moneyScroll;
    public UI_ScrollingNumber diamondScroll;
    public PlayerDataBar_LvAndExpProgress lvAndExpBar;
    public Image scrollbar;

    public GameObject expObject;
    public GameObject cashObject;
    public GameObject diamondObject;

    public List<RectTransform> infoList;

    /// <summary>
    /// Localization keys indexed in parallel with infoList: 0 is experience, 1 cash, 2 diamond.
    /// </summary>
    private List<string> infoIdList = new List<string>() { "EXPDesc", "CashDesc", "DiamondDesc" };

    private void Awake() {
        Instance = this;
    }

    public override void OnShowOver()
    {
        base.OnShowOver();

        // Drops whatever the counters have queued before they are set from the player entity.
        moneyScroll.ClearQueue();
        diamondScroll.ClearQueue();

        UpdatePlayerInfo();
    }

    /// <summary>
    /// Applies each reward in list order with the same start point; an empty list does nothing.
    /// </summary>
    public void UpdatePlayerInfo(FinalRewardData finalReward, bool hasoriginPos, Vector3 worldPos) {
        foreach (var singleReward in finalReward.rewards)
        {
            UpdatePlayerInfo(singleReward, hasoriginPos, worldPos);
        }
    }

    public void UpdatePlayerInfo(SingleFinalRewardData singleReward, bool hasoriginPos, Vector3 worldPos) {
        PlayerDBEntity data = ClientDataController.Instance.fromServerData.playerData.playerDBEntity;

        GameObject effectGo;
        Vector3 worldStartPos;
        // Without a given origin, the effect starts at the mouse position converted through the
        // canvas camera to world space.
        if (!hasoriginPos)
        {
            worldStartPos = OverlapUIManager.Instance.myCanvas.worldCamera.ScreenToWorldPoint(Input.mousePosition);
        }
        else
        {
            worldStartPos = worldPos;
        }

        Vector3 worldEndPos;
        bool scroll_bound = true;
        // Reward types other than the three below do nothing: no effect and no number change.
        switch (singleReward.rewardType)
        {
            case FinalRewardType.Money:
                effectGo = StaticDataGetter.LoadEffectObject("ConvergenceEffect");
                effectGo.transform.SetParent(transform.parent);
                effectGo.transform.localScale = Vector3.one;

                worldEndPos = cashObject.transform.position;

                effectGo.GetComponent<ConvergenceEffect>().Initial(singleReward.quantity, worldStartPos, worldEndPos, singleReward.rewardType);

                // The new total comes from the displayed text, not the entity: text 120 and
                // quantity 30 give SetNumber(150, true). The text must hold a plain integer, since
                // int.Parse throws otherwise.
                var tempMoney = int.Parse(moneyText.text);
                int toSetMoney = tempMoney + singleReward.quantity;
                moneyScroll.SetNumber(toSetMoney, scroll_bound);
                break;

            case FinalRewardType.Diamond:
                effectGo = StaticDataGetter.LoadEffectObject("ConvergenceEffect");
                effectGo.transform.SetParent(transform.parent);
                effectGo.transform.localScale = Vector3.one;

                worldEndPos = diamondObject.transform.position;

                effectGo.GetComponent<ConvergenceEffect>().Initial(singleReward.quantity, worldStartPos, worldEndPos, singleReward.rewardType);

                var tempDiamond = int.Parse(diamondText.text);
                int toSetDiamond = tempDiamond + singleReward.quantity;
                diamondScroll.SetNumber(toSetDiamond, scroll_bound);
                break;

            case FinalRewardType.Experience:
                effectGo = StaticDataGetter.LoadEffectObject("ConvergenceEffect");
                effectGo.transform.SetParent(transform.parent);

                effectGo.transform.localScale = Vector3.one;

                worldEndPos = expObject.transform.position;

                effectGo.GetComponent<ConvergenceEffect>().Initial(singleReward.quantity, worldStartPos, worldEndPos, singleReward.rewardType);

                // Experience is handed to the level bar instead of being summed here.
                lvAndExpBar.GetExp(singleReward.quantity);
                break;
        }
    }

    public void UpdatePlayerInfo() {
        PlayerDBEntity data = ClientDataController.Instance.fromServerData.playerData.playerDBEntity;

        // Nothing is updated while the bar's container is inactive; OnShowOver calls this again
        // once it is shown.
        if (container.activeSelf) {
            moneyScroll.SetNumber(data.AccountMoney, true);
            diamondScroll.SetNumber(data.AccountDiamond, true);
            lvAndExpBar.UpdateContent();
        }
    }

    public void OnClick_AddMoneyButton() {
        OverlapUIManager.Instance.ShowNotFinishPanel();
    }

    public void OnClick_AddDiamondButton() {
        OverlapUIManager.Instance.ShowNotFinishPanel();
    }

    /// <summary>
    /// i selects both the localization key and the anchor, so i=1 uses CashDesc with infoList[1];
    /// values outside 0 to 2 throw from infoIdList.
    /// </summary>
    public void OnClick_ResourceBar(int i) {
        var panel = OverlapUIManager.Instance.GetPanel<DescriptionPopup>(EUIPanelType.Popup);
        var desc = Localizer.GetLocalization("UIResourceBar", infoIdList[i], true);
        panel.Init(infoList[i], desc);
        OverlapUIManager.Instance.PopupDirectly<DescriptionPopup>(null, true);
    }

}
