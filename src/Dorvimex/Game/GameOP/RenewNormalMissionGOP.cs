/*
 * Validates and applies dropping an unfinished DailyNormal mission. check picks between a paid
 * renewal, which needs RENEW_MISSION_DIAMOND_COST diamonds, and a free one, which needs the day's
 * count still at 0. execute charges diamonds only on the paid path, adds one to the count on both
 * paths and removes the mission from the controller.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Drops a daily normal mission so that a new one replaces it.
    /// RemainRefreshDailyMissionTime counts the renewals of the day: the first one (count 0) is free,
    /// the others cost RENEW_MISSION_DIAMOND_COST diamonds. The new mission comes with the response.
    /// </summary>
    public class RenewNormalMissionGOP : GameOPBase
    {
        public const int RENEW_MISSION_DIAMOND_COST = 10;

        public int missionKey;
        public bool isUsingDiamond;
        public PlayerMissionDBEntity mission;

        public RenewNormalMissionGOP(int missionKey, bool isUsingDiamond)
        {
            this.missionKey = missionKey;
            this.isUsingDiamond = isUsingDiamond;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            mission = playerData.missionController.GetMission(missionKey);
            if (mission == null) {
                return GameOPResultCode.CantFindMissionError;
            }

            if (mission.mission_type != EMissionType.DailyNormal) {
                return GameOPResultCode.MissionTypeError;
            }

            if (mission.isFinish) {
                return GameOPResultCode.MissionAlreadyFinishError;
            }

            // The paid path does not look at the count, so diamond renewals have no daily limit
            // here. Example: at count 0, a free renewal succeeds and the count becomes 1. A second
            // free renewal then fails with NoFreeRenewMissionError, while a paid one with 25
            // diamonds leaves 15 diamonds and a count of 2.
            if (isUsingDiamond) {
                if (playerData.playerDBEntity.AccountDiamond < RENEW_MISSION_DIAMOND_COST) {
                    return GameOPResultCode.NotEnoughDiamondError;
                }
            }
            else if (playerData.playerDBEntity.RemainRefreshDailyMissionTime > 0) {
                return GameOPResultCode.NoFreeRenewMissionError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                if (isUsingDiamond) {
                    playerData.playerDBEntity.AccountDiamond -= RENEW_MISSION_DIAMOND_COST;
                }
                playerData.playerDBEntity.RemainRefreshDailyMissionTime++;
                playerData.missionController.RemoveMission(missionKey);
            }

            return result;
        }
    }
}
