/*
 * Validates and applies taking one daily free gift on the player data. check looks the mission up
 * by key and caches it in mission. It refuses the gift unless the mission is an unfinished
 * DailyFree one, every DailyFree mission enumerated before it is finished, and the wait since the
 * last take has passed. execute reruns check and, only on success, marks the mission finished and
 * stamps the take time. The mission stays in the controller, while the normal and point mission
 * operations remove theirs.
 */
using System.Collections.Generic;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Core;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Takes the next daily free gift: the gifts are taken in their order, one each DAILY_REWARD_OBTAIN_TIME
    /// (its reward is given apart, from mission.rewardExcelEntity)
    /// </summary>
    public class FinishDailyFreeWithoutRewardGOP : GameOPBase
    {
        public int missionKey;
        public PlayerMissionDBEntity mission;

        public FinishDailyFreeWithoutRewardGOP(int missionKey)
        {
            this.missionKey = missionKey;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            mission = playerData.missionController.GetMission(missionKey);
            if (mission == null) {
                return GameOPResultCode.CantFindMissionError;
            }

            if (mission.mission_type != EMissionType.DailyFree) {
                return GameOPResultCode.MissionTypeError;
            }

            if (mission.isFinish) {
                return GameOPResultCode.MissionAlreadyFinishError;
            }

            // Gifts go strictly in enumeration order: the loop stops at this mission and fails if
            // any earlier one is still open. If the key never appears, every listed mission must
            // be finished.
            foreach (KeyValuePair<int, PlayerMissionDBEntity> pair in playerData.missionController.GetMissionsByType(EMissionType.DailyFree)) {
                if (pair.Key == missionKey) {
                    break;
                }
                if (!pair.Value.isFinish) {
                    return GameOPResultCode.DailyFreeNotAvailableError;
                }
            }

            // With a last take at 100 and DAILY_REWARD_OBTAIN_TIME at 60, a request at 150 gives
            // 50, which is below 60 and refused; a request at 160 passes.
            if (TimeControl.GetNowTime() - playerData.playerDBEntity.LatestObtainDailyFreeTime < GameDefinitions.Instance.DAILY_REWARD_OBTAIN_TIME) {
                return GameOPResultCode.DailyFreeNotAvailableError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                mission.isFinish = true;
                playerData.playerDBEntity.LatestObtainDailyFreeTime = TimeControl.GetNowTime();
            }

            return result;
        }
    }
}
