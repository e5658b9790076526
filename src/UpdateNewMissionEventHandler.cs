/*
 * Merges newly issued missions into the cached mission controller and refreshes the quest list.
 * Daily normal missions are added as they are met. If any daily free mission is present, every
 * cached daily free mission is removed and the event's free ones are added in their place.
 * missionType records which kind arrived, with free taking precedence, and is passed to
 * UpdateQuestList.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using FenleLin;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;




public class UpdateNewMissionEventHandler : TemplateEventHandler<UpdateNewMissionEvent>
{


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.UpdateNewMissionEvent; }
    }


    public override void Handle(UpdateNewMissionEvent incomeEvent)
    {
        // Stays NotAssign when the event has no daily normal or free mission, and that value is
        // then passed to UpdateQuestList.
        EMissionType missionType = EMissionType.NotAssign;

        foreach (PlayerMissionDBEntity mission in incomeEvent.missions)
        {
            if (mission.mission_type == EMissionType.DailyNormal)
            {
                // Free takes precedence: for missions [normal A, free B, normal C], A and C are
                // added here and missionType ends as DailyFree.
                if (missionType != EMissionType.DailyFree)
                    missionType = EMissionType.DailyNormal;
                DorvimexLogger.Log($"Get new daily normal mission with missionKey :{mission.Key} !");
                ClientDataController.Instance.fromServerData.playerData.missionController.AddNewMission(mission);
            }
            else if (mission.mission_type == EMissionType.DailyFree)
            {
                // Free missions are only noted here; they are added after the old ones are removed
                // below.
                missionType = EMissionType.DailyFree;
            }
        }

        if(missionType== EMissionType.DailyFree)
        {
            // Cached free missions are removed first, so the event's set replaces them rather than
            // adding to them.
            foreach (KeyValuePair<int, PlayerMissionDBEntity> mission in ClientDataController.Instance.fromServerData.playerData.missionController.GetMissionsByType(missionType))
            {
                ClientDataController.Instance.fromServerData.playerData.missionController.RemoveMission(mission.Value.Key);
            }
            foreach (PlayerMissionDBEntity mission in incomeEvent.missions)
            {
                if (mission.mission_type == EMissionType.DailyFree)
                {
                    DorvimexLogger.Log($"Get new daily free mission with missionKey :{mission.Key} !");
                    ClientDataController.Instance.fromServerData.playerData.missionController.AddNewMission(mission);
                }
            }
        }

        connectionController.UpdateQuestList(missionType);
    }


}
