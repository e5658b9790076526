/*
 * Removes one entry from the player's friend status collection by friend id, after check confirms
 * the id is present.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Removes a friend from the player's friend list
    /// </summary>
    public class DeleteFriendGOP : GameOPBase
    {
        public string friendID;

        public DeleteFriendGOP(string friendID)
        {
            this.friendID = friendID;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            // A null id, a missing collection or an unknown id all report CantFindFriendError; the
            // null id is tested first, before the key lookup.
            if (friendID == null || playerData.friendStatus == null || !playerData.friendStatus.ContainsKey(friendID)) {
                return GameOPResultCode.CantFindFriendError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                playerData.friendStatus.Remove(friendID);
            }

            return result;
        }
    }
}
