/*
 * A mission-list row that only shows one line of text in a given colour. Its refresh does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;

public class SingleDailyInformation : SingleMissionObject {

    public Text txtDesc;

    public PlayerMissionDBEntity missionData;

    public void SetData (string text, Color color)
    {
        this.txtDesc.text = text;

        this.txtDesc.color = color;
    }


    public override void refreshData()
    {
    }

}
