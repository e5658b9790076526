/*
 * Fills a quest list button for a chest mission, using the first mission in the dictionary. Its
 * first reward content gives the chest type. That type, with the mission's arena level, picks the
 * chest tier row, which then gives the chest name and closed image. Progress from player data
 * drives the bar and the collectable background.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionChestButton : QuestButtonBase
{
    public Button button;
    public Image chestImage;
    public Text chestName;
    public NotFilledImgProgressBarPanel progressBar;
    #region override

    public override void SetData(SortedDictionary<int, PlayerMissionDBEntity> missionDic, System.Action buttonAction = null)
    {
        #region [手動資料設定]
        // First() throws on an empty dictionary, and contentList[0] needs at least one content
        // entry.
        PlayerMissionDBEntity mission = missionDic.Values.First();
        ChestInfoExcelEntity chestInfo = ChestInfoExcelManager.Instance.getDataByTypeTier(RewardContentExcelManager.Instance.GetDataByID(mission.rewardExcelEntity.contentList[0]).chestType, mission.rewardArenaLv);
        ChestMainExcelEntity chestMain = ChestMainExcelManager.Instance.GetDataByID(chestInfo.chestType);
        chestName.text = chestMain.chestName;
        chestImage.sprite = StaticDataGetter.LoadUIChestSprite(chestMain.closeImageName);
        int progress = mission.GetProgress(ClientDataController.Instance.fromServerData.playerData);
        progressBar.UpdateBar(progress, mission.excelEntity.requireProgress);
        #endregion

        if (buttonAction != null)
        {
            button.onClick.AddListener(() =>
            {
                buttonAction();
            });
        }

        // For example, progress 10 of 10 shows canCollectBG with the marker visible, while 9 of 10
        // shows normalBG with the marker hidden.
        SetBgImage((progress >= mission.excelEntity.requireProgress));
    }


    #endregion
}
