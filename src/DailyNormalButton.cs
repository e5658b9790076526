/*
 * Fills a quest list button for one normal daily mission. It shows the mission name and stored
 * progress, sets the collectable background and the not-checked marker, and adds an optional click
 * action.
 */
using Dorvimex.Game.EntityData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyNormalButton : QuestButtonBase
{
    public Button button;
    public Image chestImage;
    public Text missionName;
    public NotFilledImgProgressBarPanel progressBar;
    #region override

    public override void SetData(PlayerMissionDBEntity mission, System.Action buttonAction = null)
    {
        missionName.text = mission.excelEntity.name;
        progressBar.UpdateBar(mission.progress, mission.excelEntity.requireProgress);

        if (buttonAction != null)
        {
            button.onClick.AddListener(() =>
            {
                buttonAction();

                // Each click on a mission whose isCheck is false also sends a request to clear the
                // new flag for its key.
                if (!mission.isCheck)
                {
                    ConnectionController.Instance.SendCancelNewMissionFlagRequest(new List<int>() { mission.Key});
                }
            });
        }


        SetBgImage((mission.progress >= mission.excelEntity.requireProgress));
        // SetBgImage already set the marker from canCollect. This call runs after it, so the
        // marker ends up shown exactly when isCheck is false.
        SetNotCheckImage(mission.isCheck);
    }

    #endregion
}
