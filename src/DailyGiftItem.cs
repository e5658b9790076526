/*
 * Shows one daily free gift. Set stores the mission, switches between the finished and pending
 * look, and picks the reward icon and mission-point amount from the reward contents. isSetTime
 * makes Update refresh the countdown each frame and enable the button once time runs out. A click
 * sends a completion request for the mission's key through ConnectionController.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;
using UnityEngine.UI;

public class DailyGiftItem : MonoBehaviour
{
    public Button selfButton;
    public Image giftBg;
    public Image giftContent;
    public Image giftIcon;
    public Text timeLeftText;
    public Text missionPointText;

    public GameObject missionObj;
    public GameObject completeObj;

    private PlayerMissionDBEntity mission;
    /// <summary>
    /// True only for an unfinished mission passed with isObtain; every other item keeps its timer
    /// text hidden.
    /// </summary>
    private bool isSetTime;
    public void Set(PlayerMissionDBEntity mission, bool isObtain = false)
    {
        this.mission = mission;
        // completeObj is hidden first and turned on again only for finished missions.
        completeObj.SetActive(false);
        if (mission.isFinish)
        {
            giftBg.sprite = StaticDataGetter.LoadQuestImage("DailyCompletePanel");
            isSetTime = false;
            missionObj.SetActive(false);
            completeObj.SetActive(true);
            selfButton.interactable = false;
        }
        else
        {
            giftBg.sprite = StaticDataGetter.LoadQuestImage("DailyPanel");
            missionObj.SetActive(true);
            // For the obtainable gift, the button state is left to SetTimeLeft, which runs on the
            // next Update.
            if (isObtain)
            {
                isSetTime = true;
            }
            else
            {
                isSetTime = false;
                selfButton.interactable = false;
            }
        }
        
        // Each content row can overwrite giftContent, so with several non-point rows the last one
        // decides the icon. Mission-point rows only set the amount text, so a quantity of 5 shows
        // "+5".
        foreach (string rewardContentId in this.mission.rewardExcelEntity.contentList)
        {
            RewardContentExcelEntity rewardContentExcelEntity = RewardContentExcelManager.Instance.GetDataByID(rewardContentId);

            //判斷讀取不到資料
            if (rewardContentExcelEntity == null)
            {
                UnityEngine.Debug.LogError("RewardContentExcelEntity id=[" + rewardContentId + "] not exist");
                continue;
            }
            if(rewardContentExcelEntity.rewardType == Dorvimex.Game.Utilities.RewardType.missionPoint)
            {
                missionPointText.text = "+" + rewardContentExcelEntity.rewardQuantity.ToString();
            }
            //判斷都沒有前提，plyaer只會收到含有一個内容的獎勵
            else if (rewardContentExcelEntity.cardType != CardRarityType.None)
            {
                string rewardType_path = rewardContentExcelEntity.cardType.ToString();
                giftContent.sprite = StaticDataGetter.LoadRewardIconBig(rewardType_path);
            }
            else if(rewardContentExcelEntity.chestType != "None")
            {
                ChestMainExcelEntity chest = ChestMainExcelManager.Instance.GetDataByID(rewardContentExcelEntity.chestType);
                string path = chest.closeImageName;
                giftContent.sprite = StaticDataGetter.LoadUIChestSprite(path);
            }
            else
            {
                string rewardType_path = rewardContentExcelEntity.rewardType.ToString();
                giftContent.sprite = StaticDataGetter.LoadRewardIconBig(rewardType_path);
            }
            
        }
    }

    /// <summary>
    /// When isEnable is false, only the text object is hidden. When it is true, a positive time
    /// shows the countdown with the button locked. Zero or less switches to the collect background
    /// and label and enables the button.
    /// </summary>
    private void SetTimeLeft(bool isEnable)
    {
        timeLeftText.gameObject.SetActive(isEnable);
        if (isEnable)
        {
            // This asks for the not-all-complete time, because only an item whose mission was
            // unfinished in Set runs the timer.
            System.TimeSpan difTime = MainQuestPanel.Instance.GetDailyFreeLeftTime(allComplete: false);
            if (difTime > System.TimeSpan.Zero)
            {
                this.timeLeftText.text = Dorvimex.Core.TimeControl.GetTimeFormatShort(difTime, enableFinishTimeCornerText: true);
                this.selfButton.interactable = false;
                giftBg.sprite = StaticDataGetter.LoadQuestImage("DailyPanel");
            }
            else
            {
                giftBg.sprite = StaticDataGetter.LoadQuestImage("DailyCollectPanel");
                timeLeftText.text = Localizer.getLocalizationInCategory("UIMainQuest")["Collect"];
                this.selfButton.interactable = true;
            }
        }
        
    }

    public void OnClick()
    {
        ConnectionController.Instance.SendCompleteDailyFreeMissionRequest(this.mission.Key);
    }

    /// <summary>
    /// Runs every frame; for a timed item this reloads the background sprite and rewrites the text
    /// each time.
    /// </summary>
    void Update()
    {
        SetTimeLeft(isSetTime);
    }
}
