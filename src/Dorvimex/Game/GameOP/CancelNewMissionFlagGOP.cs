/*
 * Sets the seen flag on a set of the player's missions, found by key through the mission
 * controller. check must find every key, so one unknown key rejects the whole list and no mission
 * is marked.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Marks missions as seen by the player
    /// </summary>
    public class CancelNewMissionFlagGOP : GameOPBase
    {
        public List<int> missionKeyList;

        public CancelNewMissionFlagGOP(List<int> missionKeyList)
        {
            // Copies the keys into its own list; null gives an empty list, which passes check and
            // marks nothing.
            this.missionKeyList = new List<int>();
            if (missionKeyList != null) {
                this.missionKeyList.AddRange(missionKeyList);
            }
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            for (int i = 0; i < missionKeyList.Count; i++) {
                if (playerData.missionController.GetMission(missionKeyList[i]) == null) {
                    return GameOPResultCode.CantFindMissionError;
                }
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                // Duplicate keys only set the same flag again.
                for (int i = 0; i < missionKeyList.Count; i++) {
                    playerData.missionController.GetMission(missionKeyList[i]).isCheck = true;
                }
            }

            return result;
        }
    }
}
