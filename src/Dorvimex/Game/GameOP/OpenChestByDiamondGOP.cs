/*
 * Lets the player pay diamonds to skip a chest's wait and move it straight to IsOpening. check
 * computes the cost from the remaining wait and stores both requireDiamond and chestToOpen.
 * execute then reads those fields, so it depends on check running first in the same call, as it
 * does.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core;

using System;

namespace Dorvimex.Game.GameOP {
    /// <summary>
    /// 开箱子
    /// </summary>
    public class OpenChestByDiamondGOP : GameOPBase {
        public int chestKey;
        public ChestDBEntity chestToOpen;
        public int requireDiamond;

        public OpenChestByDiamondGOP(int chestKey) {
            this.chestKey = chestKey;
        }

        public override GameOPResultCode check(PlayerData playerData) {
            playerData.playerChest.TryGetValue(chestKey, out chestToOpen);

            // Also rejects a chest whose PlayerKey differs from the logged-in player's.
            if (chestToOpen == null || chestToOpen.PlayerKey != playerData.loginData.PlayerKey) {
                return GameOPResultCode.CantFindChestError;
            }

            double requireTimeInSec = ChestMainExcelManager.Instance.GetDataByID(chestToOpen.ChestTypeID).requireTime.TotalSeconds;
            double requireDiamondCount = 0;

            // An unstarted chest costs its full required time. A counting-down chest costs only
            // the time left, and one whose countdown has already run out is refused. For any other
            // status the count stays 0.
            if (chestToOpen.ActiveStatus == EChestActiveStatus.None) {
                requireDiamondCount = requireTimeInSec;
            }
            else if (chestToOpen.ActiveStatus == EChestActiveStatus.Cycle_Countdown) {
                double timeInSinceChestStart = (TimeControl.GetNowTime() - chestToOpen.ChestStartTime).TotalSeconds;
                requireDiamondCount = requireTimeInSec - timeInSinceChestStart;
                if (requireDiamondCount <= 0) {
                    return GameOPResultCode.ChestCountDownFinishError;
                }
            }

            // Converts seconds to minutes, divides by minutes per diamond and rounds up. Example,
            // if ONE_DIAMOND_FOR_MINUTE were 10: 3600 s give 6 diamonds, and 125 s left give
            // 0.208, rounded up to 1.
            requireDiamond = (int)Math.Ceiling(requireDiamondCount / 60.0 / GameDefinitions.Instance.ONE_DIAMOND_FOR_MINUTE);
            if (playerData.playerDBEntity.AccountDiamond < requireDiamond) {
                return GameOPResultCode.NotEnoughDiamondError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData) {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                // Diamonds are deducted and the chest is marked as opening in the same step, only
                // after check has passed.
                playerData.playerDBEntity.AccountDiamond -= requireDiamond;
                chestToOpen.ActiveStatus = EChestActiveStatus.IsOpening;
            }

            return result;
        }
    }
}
