/*
 * Draws the daily free gift row on the quest menu. SetData stores the missions, puts one icon per
 * mission into itemImage, refreshes the countdown and background, and wires the click action.
 * Update calls SetRemainTime every frame, which re-reads the time left from MainQuestPanel and
 * switches between a countdown and a collect label. Missions are walked in ascending key order of
 * the SortedDictionary, and that order maps them by position onto the itemImage slots.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyFreeButton : QuestButtonBase
{
    public Button button;
    public Image[] slotImage;
    public Image[] itemImage;
    public Text dailyFreeTitle;
    public Text timeCounting;
    public Text nextGiftText;
    public GameObject clock;
    /// <summary>
    /// The last time left read from MainQuestPanel; zero or less means the current gift can be
    /// collected.
    /// </summary>
    private System.TimeSpan difTime;
    private SortedDictionary<int, PlayerMissionDBEntity> missionDic = new SortedDictionary<int, PlayerMissionDBEntity>();
    /// <summary>
    /// True only when the timer has run out and the first unfinished mission's index is below
    /// MAX_DAILY_REWARD. SetData hands it to SetBgImage.
    /// </summary>
    private bool haveMissionCanFinsh = false;
    #region override

    public override void SetData(SortedDictionary<int, PlayerMissionDBEntity> missionDic, System.Action buttonAction = null)
    {
        this.missionDic = missionDic;
        SetChestImage(missionDic);
        // SetRemainTime has to run before SetBgImage, because it sets the flag that SetBgImage
        // receives.
        SetRemainTime();
        SetBgImage(haveMissionCanFinsh);
        SetButton(buttonAction);
    }

    #endregion

    #region private function

    /// <summary>
    /// Each mission fills the slot at its position in key order, so the third mission writes
    /// itemImage[2]. Within a mission the contents are scanned in order. Missing rows are logged,
    /// mission-point rows are skipped, and a finished mission shows the check icon. For an
    /// unfinished mission, the first other row sets the icon and ends that mission's scan.
    /// </summary>
    private void SetChestImage(SortedDictionary<int, PlayerMissionDBEntity> missionDic)
    {
        int index = 0;
        // Sprites are cleared first, so a slot whose mission yields no icon stays empty rather
        // than keeping an old one.
        ClearData();
        foreach (KeyValuePair<int,PlayerMissionDBEntity> pair in missionDic)
        {
            foreach (string rewardContentId in pair.Value.rewardExcelEntity.contentList)
            {
                RewardContentExcelEntity rewardContentExcelEntity = RewardContentExcelManager.Instance.GetDataByID(rewardContentId);

                //判斷讀取不到資料
                if (rewardContentExcelEntity == null)
                {
                    UnityEngine.Debug.LogError("RewardContentExcelEntity id=[" + rewardContentId + "] not exist");
                }
                //不顯示任務essence的獎勵
                else if(rewardContentExcelEntity.rewardType == RewardType.missionPoint)
                {
                }
                //判斷完成不設置為v圖示
                else if (pair.Value.isFinish == true)
                {
                    itemImage[index].sprite = StaticDataGetter.LoadQuestImage("IconV");
                }
                else
                {
                    // A card reward loads its small icon by rarity name; any other reward loads it
                    // by reward type name.
                    if (rewardContentExcelEntity.cardType != CardRarityType.None)
                    {
                        string rewardType_path = rewardContentExcelEntity.cardType.ToString();
                        itemImage[index].sprite = StaticDataGetter.LoadRewardIconSmall(rewardType_path);
                    }
                    else
                    {
                        string rewardType_path = rewardContentExcelEntity.rewardType.ToString();
                        itemImage[index].sprite = StaticDataGetter.LoadRewardIconSmall(rewardType_path);
                    }
                    //只顯示畫面上第一個獎勵
                    break;
                }
            }
            
            // The index advances once per mission, whether or not an icon was set for it.
            index ++;
        }
    }


    private void SetRemainTime()
    {
        // After the check, notCompleteID holds the position of the first unfinished mission, or
        // the mission count when every mission is finished.
        int notCompleteID;
        bool isAllComplete = IsDailyFreeAllComplete(out notCompleteID);
        // The all-complete flag is passed on, so MainQuestPanel can return the time for that case.
        this.difTime = MainQuestPanel.Instance.GetDailyFreeLeftTime(isAllComplete);

        // A positive time shows the clock and countdown and marks nothing as collectable.
        // Otherwise the localized Collect label replaces the countdown.
        if (this.difTime > System.TimeSpan.Zero)
        {
            clock.SetActive(true);
            timeCounting.text = Dorvimex.Core.TimeControl.GetTimeFormatShort(this.difTime, enableFinishTimeCornerText: true);
            haveMissionCanFinsh = false;
        }
        else
        {
            clock.SetActive(false);
            timeCounting.text = Localizer.getLocalizationInCategory("UIMainQuest")["Collect"];

            // This flags the slot of the first unfinished mission. For example, with the first two
            // missions finished, notCompleteID is 2, and itemImage[2]'s Animator gets Collect set
            // to true. The slot's image needs an Animator component.
            if(notCompleteID < GameDefinitions.Instance.MAX_DAILY_REWARD)
            {
                itemImage[notCompleteID].GetComponent<Animator>().SetBool("Collect", true);
                haveMissionCanFinsh = true;

            }


        }

        // The footer label reads the next-refresh text when every mission is finished, and the
        // next-gifts text otherwise.
        if(isAllComplete == true)
        {
            nextGiftText.text = Localizer.GetLocalization("UIMainQuest", "NextRefreshTime", true);
        }
        else
        {
            nextGiftText.text = Localizer.GetLocalization("UIMainQuest", "NextGifts", true);
        }

    }

    private void SetButton(System.Action buttonAction = null)
    {
        // A null action leaves the button's listeners as they are.
        if (buttonAction != null)
        {
            button.onClick.AddListener(() =>
            {
                buttonAction();
            });
        }
    }

    #endregion

    #region other

    private void ClearData()
    {
        foreach (Image image in itemImage)
        {
            image.sprite = null;
        }
    }

    /// <summary>
    /// Counts finished missions from the start until it reaches the first unfinished one. That
    /// count is reported through notCompleteID.
    /// </summary>
    private bool IsDailyFreeAllComplete(out int notCompleteID)
    {
        notCompleteID = 0;
        foreach (KeyValuePair<int, PlayerMissionDBEntity> pair in missionDic)
        {
            if (pair.Value.isFinish == false)
            {
                return false;
            }
            notCompleteID++;
        }
        return true;
    }
    /// <summary>
    /// Makes the same test without reporting any position.
    /// </summary>
    private bool IsDailyFreeAllComplete()
    {
        foreach (KeyValuePair<int, PlayerMissionDBEntity> pair in missionDic)
        {
            if (pair.Value.isFinish == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Runs every frame, so the countdown text, the clock and the Collect flag follow the remaining
    /// time continuously.
    /// </summary>
    void Update()
    {
        SetRemainTime();
    }

    #endregion
}
