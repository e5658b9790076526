/*
 * Removes a chest from the player's data once it is in the IsOpening state; execute reruns check
 * and removes the chest only on success.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.GameOP
{
    public class FinishOpenChestGOP : GameOPBase
    {
        public int chestKey;

        public FinishOpenChestGOP(int chestKey)
        {
            this.chestKey = chestKey;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.playerChest.ContainsKey(chestKey)) {
                return GameOPResultCode.CantFindChestError;
            }

            EntityData.ChestDBEntity chestToOpen = playerData.playerChest[chestKey];
            // A key mapped to a null entry is treated the same as a missing key.
            if (chestToOpen == null) {
                return GameOPResultCode.CantFindChestError;
            }

            // Only chests already marked IsOpening can be finished; a chest that is still counting
            // down or has not started is rejected.
            if (chestToOpen.ActiveStatus != EChestActiveStatus.IsOpening) {
                return GameOPResultCode.ChestNotOpenningError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                playerData.playerChest.Remove(chestKey);
            }

            return result;
        }
    }
}
