/*
 * One daily-mission row. SetData stores the mission and redraws the name, the description and a
 * progress bar. The row button becomes clickable once progress reaches the requirement. Both
 * buttons pass this row to callbacks given through SetCallback, and clicks do nothing until those
 * are set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;

public class SingleDailyMission : SingleMissionObject {

    public Text txtName;

    public Text txtDesc;

    public Button btnWhole;

    public Button btnRenew;

    public Text txtBarValue;

    public Image imgBarProgress;

    public PlayerMissionDBEntity missionData;


    private Action<SingleDailyMission> OnClickFinish;

    private Action<SingleDailyMission> OnClickRenew;

    public void SetData(PlayerMissionDBEntity inputMission)
    {
        this.missionData = inputMission;

        this.refreshData();
    }


    public void SetCallback(Action<SingleDailyMission> OnClickFinish, Action<SingleDailyMission> OnClickRenew)
    {
        this.OnClickFinish = OnClickFinish;

        this.OnClickRenew = OnClickRenew;
        
    }


    public override void refreshData()
    {
        // With no mission set, the previous display stays as it was.
        if (this.missionData == null)
        {
            return;
        }

        this.txtName.text = this.missionData.excelEntity.name;

        this.txtDesc.text = this.missionData.excelEntity.desc;

        this.txtBarValue.text = this.missionData.progress + " / " + this.missionData.excelEntity.requireProgress;

        // Float ratio: 3 of 5 shows "3 / 5", fills 0.6 and keeps the button disabled, while 5 of 5
        // gives 1 and enables it.
        var ratio = this.missionData.progress * 1.0f / this.missionData.excelEntity.requireProgress;

        this.imgBarProgress.fillAmount = ratio;

        this.btnWhole.interactable = ratio >= 1;
    }

    public void OnClick_WholeButton()
    {
        this.OnClickFinish?.Invoke(this);
    }

    public void OnClick_RenewMission()
    {
        this.OnClickRenew?.Invoke(this);
    }
}
