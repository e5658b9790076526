/*
 * Shows the details of one normal daily mission. SetData removes old reward rows, computes
 * progress from the player data, and fills the bar and texts. It then adds one MissionRewardItem
 * per reward content and enables collecting once progress reaches requireProgress. The stored
 * mission is used later by the change-mission popup and by the collect callback.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class DailyNormalPanel : QuestPanelBase
{
    #region variable
    public Image titleImage;
    public Text titleText;
    public Button refreshBtn;
    public Text missionInfoText;
    public NotFilledImgProgressBarPanel progressBar;
    public RectTransform rewardListTrans;
    public GameObject rewardPre;
    public ButtonAnimationComponent collectRewardButton;
    private PlayerMissionDBEntity mission;
    #endregion

    #region override

    public override void ClearData()
    {
        foreach (Transform trans in rewardListTrans)
        {
            Destroy(trans.gameObject);
        }
    }

    public override void SetData(PlayerMissionDBEntity mission)
    {
        ClearData();
        this.mission = mission;

        // Progress comes from GetProgress with the current player data, not from the stored
        // progress field.
        int progress = mission.GetProgress(ClientDataController.Instance.fromServerData.playerData);

        // For example, progress 3 of 5 passes false as the third argument and leaves collecting
        // disabled. A progress of 5 or more passes true and enables the button.
        progressBar.UpdateBar(progress, mission.excelEntity.requireProgress, progress >= mission.excelEntity.requireProgress);

        titleText.text = mission.excelEntity.name;
        missionInfoText.text = mission.excelEntity.desc;

        CreateRewardItem(mission.rewardExcelEntity);
        SetCollectRewardBtn((progress >= mission.excelEntity.requireProgress));
    }
    #endregion

    #region function
    public void CreateRewardItem(MissionRewardExcelEntity rewardInfo)
    {
        // Missing content rows are logged and skipped, so the list can hold fewer items than
        // contentList has entries.
        foreach (string rewardContentId in rewardInfo.contentList)
        {
            RewardContentExcelEntity rewardContentExcelEntity = RewardContentExcelManager.Instance.GetDataByID(rewardContentId);
            //判斷讀取不到資料
            if (rewardContentExcelEntity == null)
            {
                UnityEngine.Debug.LogError("RewardContentExcelEntity id=[" + rewardContentId + "] not exist");
                continue;
            }
            Instantiate(rewardPre, rewardListTrans).GetComponent<MissionRewardItem>().Set(rewardContentExcelEntity.rewardType, rewardContentExcelEntity.rewardQuantity, rewardContentExcelEntity.cardType);
        }
    }
    #endregion

    public void OnClick_ChangeMission()
    {
        // The popup is told the change is free when RemainRefreshDailyMissionTime is zero or less.
        bool isFree = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.RemainRefreshDailyMissionTime <= 0;
        OverlapUIManager.Instance.PopupDirectly<RenewNormalMissionPanel>().SetData(this.mission,isFree);
    }

    public void SetCollectRewardBtn(bool enable)
    {
        collectRewardButton.SetInteractable(enable);
        // Old listeners are removed first so only one collect callback stays. The lambda reads the
        // mission field at click time, so it sends the key of the latest mission set.
        collectRewardButton.CallBackFunction.RemoveAllListeners();
        collectRewardButton.CallBackFunction.AddListener(() =>
        {
            ConnectionController.Instance.SendCompleteNormalMissionRequest(mission.Key);
        });
    }
}
