/*
 * Holds two chest operations that share one state flow. StartCountDownGOP moves a chest from None
 * to Cycle_Countdown and stamps its start time; OpenChestGOP moves it to IsOpening once the
 * countdown has elapsed. Both look up the chest in check, keep it in chestToOpen, and require its
 * PlayerKey to match the logged-in player. Elapsed time is the gap between TimeControl.GetNowTime
 * and ChestStartTime, compared with the chest type's requireTime from ChestMainExcelManager.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Core;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Open a chest
    /// </summary>
    public class OpenChestGOP : GameOPBase
    {
        public int chestKey;
        public ChestDBEntity chestToOpen;

        public OpenChestGOP()
        {
        }

        public OpenChestGOP(int chestKey)
        {
            this.chestKey = chestKey;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            playerData.playerChest.TryGetValue(chestKey, out chestToOpen);

            if (chestToOpen == null || chestToOpen.PlayerKey != playerData.loginData.PlayerKey) {
                return GameOPResultCode.CantFindChestError;
            }

            // A None chest has not started and cannot be opened. IsOpening is accepted again, and
            // any other status is rejected.
            if (chestToOpen.ActiveStatus == EChestActiveStatus.None) {
                return GameOPResultCode.ChestNotOpenningError;
            }
            else if (chestToOpen.ActiveStatus == EChestActiveStatus.Cycle_Countdown) {
                double timeInSinceChestStart = (TimeControl.GetNowTime() - chestToOpen.ChestStartTime).TotalSeconds;
                double requireTimeInSec = ChestMainExcelManager.Instance.GetDataByID(chestToOpen.ChestTypeID).requireTime.TotalSeconds;
                // Example: with a requireTime of 600 s, a chest at 599 s elapsed still fails; at
                // 600 s it opens.
                if (timeInSinceChestStart < requireTimeInSec) {
                    return GameOPResultCode.ChestCountDownNotFinishError;
                }

                return GameOPResultCode.Success;
            }
            else if (chestToOpen.ActiveStatus == EChestActiveStatus.IsOpening) {
                return GameOPResultCode.Success;
            }
            else {
                return GameOPResultCode.ChestNotOpenningError;
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                // Writes through chestToOpen, which check set earlier in this same call.
                chestToOpen.ActiveStatus = EChestActiveStatus.IsOpening;
            }

            return result;
        }
    }

    public class StartCountDownGOP : GameOPBase
    {
        public int chestKey;
        public ChestDBEntity chestToOpen;

        public StartCountDownGOP(int chestKey)
        {
            this.chestKey = chestKey;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            playerData.playerChest.TryGetValue(chestKey, out chestToOpen);
            
            if (chestToOpen == null || chestToOpen.PlayerKey != playerData.loginData.PlayerKey) {
                return GameOPResultCode.CantFindChestError;
            }

            // A chest that is already counting down is refused; only a None chest may start.
            if (chestToOpen.ActiveStatus == EChestActiveStatus.Cycle_Countdown) {
                return GameOPResultCode.ChestAlreadyActiveError;
            }

            if (chestToOpen.ActiveStatus == EChestActiveStatus.None) {
                // Only one countdown may run at a time: any chest in Cycle_Countdown whose wait
                // has not elapsed blocks the start. A finished countdown that was never opened
                // does not block. The target chest is None here, so it never matches.
                foreach (ChestDBEntity chestEntity in playerData.playerChest.Values) {
                    double timeInSinceChestStart = (TimeControl.GetNowTime() - chestEntity.ChestStartTime).TotalSeconds;
                    double requireTimeInSec = ChestMainExcelManager.Instance.GetDataByID(chestEntity.ChestTypeID).requireTime.TotalSeconds;
                    if (chestEntity.ActiveStatus == EChestActiveStatus.Cycle_Countdown && timeInSinceChestStart < requireTimeInSec) {
                        return GameOPResultCode.OtherChestIsCountingDown;
                    }
                }

                return GameOPResultCode.Success;
            }

            // Reached for IsOpening and for any other status.
            return GameOPResultCode.ThisChestCannotCountDown;
        }

         public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                playerData.playerChest[chestKey].ActiveStatus = EChestActiveStatus.Cycle_Countdown;
                // The start time is stamped together with the status change, so elapsed time
                // counts from this call.
                playerData.playerChest[chestKey].ChestStartTime = TimeControl.GetNowTime();
            }

            return result;
        }
    }
}
