/*
 * Holds the inspector references and state for a daily mission panel: two tab roots, a reward
 * prefab, the scroll content parent and a cached list of mission objects. No behaviour is defined
 * here.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionPanel : UIPanelBase
{
    private const string SINGLE_MISSION_PREFAB_NAME = "SingleObject/SingleDailyMission";

    //每日主線任務分頁
    public Transform ActivityMissionPanel;
    //每日獎勵分頁
    public Transform DailyRewardPanel;
    public GameObject rewardForDailyRewardPre;

    public Transform scrollViewContentParent;

    
    private List<SingleMissionObject> missionObject = new List<SingleMissionObject>();


    public bool isObjectRecreateRequire = true;
    public int removeMission = -1;

}
