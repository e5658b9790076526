/*
 * Validates and applies finishing a MissionChest mission. check runs the same tests as for a
 * normal mission, but on the chest type, and stores the mission for execute. On success, execute
 * takes the mission points, flags the mission finished and removes it.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Completes a mission chest: spends the mission points it requires and removes the mission
    /// (its reward is given apart, from mission.rewardExcelEntity)
    /// </summary>
    public class FinishPointMissionWithoutRewardGOP : GameOPBase
    {
        public int missionKey;
        public PlayerMissionDBEntity mission;

        public FinishPointMissionWithoutRewardGOP(int missionKey)
        {
            this.missionKey = missionKey;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            mission = playerData.missionController.GetMission(missionKey);
            if (mission == null || mission.excelEntity == null) {
                return GameOPResultCode.CantFindMissionError;
            }

            if (mission.mission_type != EMissionType.MissionChest) {
                return GameOPResultCode.MissionTypeError;
            }

            if (mission.isFinish) {
                return GameOPResultCode.MissionAlreadyFinishError;
            }

            if (!mission.CheckMissionIsFinishable(playerData)) {
                return GameOPResultCode.MissionNotFinishError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                // The cost is the row's requireProgress: with 120 mission points and a
                // requireProgress of 100, the player keeps 20. The points are only taken after
                // check has passed, including CheckMissionIsFinishable.
                playerData.playerDBEntity.MissionPoint -= mission.excelEntity.requireProgress;
                mission.isFinish = true;
                playerData.missionController.RemoveMission(missionKey);
            }

            return result;
        }
    }
}
