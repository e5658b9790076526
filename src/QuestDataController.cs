/*
 * Drives the quest popup: a left-hand list of quest buttons and right-hand detail panels, one per
 * mission type. On show, Init registers the right panels by GameObject name, then UpDateQuest
 * reloads the chest, daily free and daily normal missions, rebuilds the buttons and opens the
 * requested panel. A button click calls OnClick_ShowRightPanel, which finds the panel whose name
 * equals the enum member's name. Two helpers return countdowns to the next daily refreshes.
 */
using Dorvimex.Core;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Entity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class MainQuestPanel : UIPopupBase
{
    /// <summary>
    /// Set in Awake, so it is null until an instance has awoken and then points at the latest one.
    /// </summary>
    private static MainQuestPanel mInstance;

    /// <summary>
    /// Keys are panel GameObject names; a panel is only shown if its name equals an EMissionType
    /// member's name.
    /// </summary>
    public Dictionary<string, QuestPanelBase> questContent = new Dictionary<string, QuestPanelBase>();
    /// <summary>
    /// Holds only the MissionChest, DailyFree and DailyNormal types, reloaded on each UpDateQuest;
    /// indexing any other type throws.
    /// </summary>
    private Dictionary<EMissionType, SortedDictionary<int, PlayerMissionDBEntity>> missionTypeDic = new Dictionary<EMissionType, SortedDictionary<int, PlayerMissionDBEntity>>();
    private PlayerData playerData;
    private PlayerMissionController missionController;

    public List<QuestPanelBase> questRightList = new List<QuestPanelBase>();//目前右邊的檢視畫面
    public RectTransform questListTrans;//左邊任務的父輪廓
    public RectTransform MissionPointDescTransform;
    public static MainQuestPanel Instance { get { return mInstance; } }
    public int isFinishQuestNum = 0;//達成數量

    private EMissionType showPanel = EMissionType.MissionChest;//目前右邊顯示的任務
    public float barFlashSpeed;
    public float barFlashInterval;
    protected override void OnShowAnimation()
    {
        // Init must come first so questContent is filled before UpDateQuest opens a panel.
        Init();
        UpDateQuest(EMissionType.MissionChest);
        // Scrolls the button list back to the top while keeping its horizontal position.
        questListTrans.anchoredPosition = new Vector2(questListTrans.anchoredPosition.x, 0);
        base.OnShowAnimation();
    }

    public void UpDateQuest(EMissionType showPanel = EMissionType.NotAssign, PlayerMissionDBEntity showMission = null)
    {
        playerData = ClientDataController.Instance.fromServerData.playerData;
        missionController = ClientDataController.Instance.fromServerData.playerData.missionController;
        foreach (EMissionType missionType in Enum.GetValues(typeof(EMissionType)))
        {
            if (missionType == EMissionType.MissionChest || missionType == EMissionType.DailyFree || missionType == EMissionType.DailyNormal)
            {
                // The first call adds each type; later calls replace it, so the dictionary always
                // holds the latest missions.
                if (!missionTypeDic.Keys.Contains(missionType))
                {
                    missionTypeDic.Add(missionType, missionController.GetMissionsByType(missionType));
                }
                else
                {
                    missionTypeDic[missionType] = missionController.GetMissionsByType(missionType);
                }
            }
        }
        // Buttons are built after the reload because CreateQuestButton reads the refreshed
        // dictionary.
        CreateQuestButton();
        if (showPanel == EMissionType.DailyNormal)
        {
            // Shows the given mission, or else the one with the lowest key in the sorted
            // dictionary; with no daily normal missions it opens the daily free panel instead.
            if (missionTypeDic[showPanel].Count > 0)
            {
                if (showMission != null)
                {
                    OnClick_ShowRightPanel(showPanel, showMission);
                }
                else
                {
                    OnClick_ShowRightPanel(showPanel, missionTypeDic[showPanel].First().Value);
                }
            }
            else//沒有任務轉去做每日免費任務
            {
                OnClick_ShowRightPanel(EMissionType.DailyFree);
            }
        }
        else
        {
            // The default NotAssign returns early there, leaving the right side unchanged.
            OnClick_ShowRightPanel(showPanel);
        }
    }

    private void CreateQuestButton()
    {
        ClearQuestButton();
        foreach (EMissionType eMission in Enum.GetValues(typeof(EMissionType)))
        {
            if (eMission == EMissionType.MissionChest || eMission == EMissionType.DailyFree)//任務寶箱與每日免費任務
            {
                QuestButtonBase questButton = Instantiate(StaticDataGetter.LoadQuestButton(eMission.ToString()), questListTrans).GetComponent<QuestButtonBase>();
                // The lambda captures this iteration's type, so each button opens its own panel.
                questButton.SetData(missionTypeDic[eMission], () => { OnClick_ShowRightPanel(eMission); });
            }
            else if (eMission == EMissionType.DailyNormal)//每日主線任務，生成個數為任務個數
            {
                foreach (var quest in missionTypeDic[eMission])
                {
                    QuestButtonBase questButton = Instantiate(StaticDataGetter.LoadQuestButton(eMission.ToString()), questListTrans).GetComponent<QuestButtonBase>();
                    questButton.SetData(quest.Value, () => { OnClick_ShowRightPanel(eMission, quest.Value); });
                }
                PlayerLevelUpExcelEntity levelUp = PlayerLevelUpExcelManager.Instance.GetDataByLv(playerData.playerDBEntity.AccountLevel);
                // Adds one placeholder button when below the level's cap: a cap of 3 with 2
                // missions adds one, 3 missions add none, and 1 mission still adds only one.
                if (missionTypeDic[eMission].Count < levelUp.maxNormalMissionCount)
                {
                    Instantiate(StaticDataGetter.LoadQuestButton("DailyNormalWait") , questListTrans);
                }
            }
        }
    }

    private void ClearQuestButton()
    {
        foreach (Transform child in questListTrans)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old buttons remain
            // children until then.
            Destroy(child.gameObject);
        }
    }

    public void OnClick_ShowRightPanel(EMissionType eMission, PlayerMissionDBEntity mission = null)
    {
        if (eMission == EMissionType.NotAssign) return;
        showPanel = eMission;
        // Activates the single panel whose key matches and hides all others; if none match, all
        // are hidden.
        foreach (var quest in questContent)
        {
            if (eMission.ToString() == quest.Key)
            {
                quest.Value.container.SetActive(true);
                quest.Value.OnShowAnimation();
                // Without a mission, the panel gets every mission of that type; otherwise only
                // that one.
                if (mission == null)
                    quest.Value.SetData(missionTypeDic[eMission]);
                else
                {
                    quest.Value.SetData(mission);
                }
            }
            else
            {
                quest.Value.container.SetActive(false);
            }
        }
    }

    public void HideRightPanel()
    {
        foreach (var quest in questContent)
        {
            quest.Value.container.SetActive(false);
        }
    }

    public void Onclick_HidePanel()
    {
        OverlapUIManager.Instance.ClosePopup<MainQuestPanel>();
    }

    public void OnClick_QuestPointInfo()
    {
        DescriptionPopup descriptionPopup = OverlapUIManager.Instance.GetPanel<DescriptionPopup>(EUIPanelType.Popup);
        string pointDesc = Localizer.GetLocalization("UIMainQuest", "MissionPointDesc", true);
        // The popup is filled with its anchor transform and localized text before it is shown.
        descriptionPopup.Init(MissionPointDescTransform, pointDesc);
        OverlapUIManager.Instance.PopupDirectly<DescriptionPopup>(null, true);
    }
    //每日免費任務的倒數時間
    public TimeSpan GetDailyFreeLeftTime(bool allComplete = false)
    {
        DateTime lastQuestTime = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.LatestObtainDailyFreeTime;
        TimeSpan refreshInterval = GameDefinitions.Instance.DAILY_REWARD_OBTAIN_TIME;
        DateTime nowTime = TimeControl.GetNowTime();
        // Time elapsed since the last daily free reward was obtained.
        TimeSpan passedTimeSpan = nowTime - lastQuestTime;
        if (allComplete)
        {
            // The returned TimeSpan is added to today's midnight; if that moment has already
            // passed, tomorrow's is used. At 22:00 with a 05:00 refresh, this returns 7 hours.
            TimeSpan TodayRefreshTime = DailyRoutineExcelManager.Instance.GetNearestTimeSpanByClassName("RefreshDailyRewardRoutine");
            DateTime refreshTime = (nowTime.Date + TodayRefreshTime);
            // An exact match gives zero rather than rolling over a day.
            if (refreshTime - nowTime < TimeSpan.Zero)
            {
                refreshTime = refreshTime.AddDays(1);
            }
            return refreshTime - nowTime;
        }
        // Goes negative once more than the interval has passed: a 4 hour interval with 5 hours
        // elapsed gives minus 1 hour.
        return refreshInterval - passedTimeSpan;
    }
    public TimeSpan GetDailyNormalLeftTime()
    {
        DateTime nowTime = TimeControl.GetNowTime();
        // Same rollover rule as the all-complete case above, using the new-mission routine's time.
        TimeSpan TodayRefreshTime = DailyRoutineExcelManager.Instance.GetNearestTimeSpanByClassName("AddNewMissionRoutine");

        DateTime refreshTime = (nowTime.Date + TodayRefreshTime);
        if (refreshTime - nowTime < TimeSpan.Zero)
        {
            refreshTime = refreshTime.AddDays(1);
        }
        return refreshTime - nowTime;
    }
    public void Init()
    {
        for (int i = 0; i < questRightList.Count; i++)
        {
            // Skips names already present, so calling this on every show adds nothing new, and a
            // duplicate name keeps the first panel.
            if (!questContent.Keys.Contains(questRightList[i].name))
            {
                questContent.Add(questRightList[i].name, questRightList[i]);
            }
        }
    }
    public void Awake()
    {
        mInstance = this;
    }
}
