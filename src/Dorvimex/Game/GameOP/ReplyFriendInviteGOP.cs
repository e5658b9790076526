/*
 * Validates and applies a reply to a friend invitation, which is held in pendingFriend under the
 * sender's ID. check fails when the ID or the pending map is null, or when the ID is not pending.
 * On success, execute removes the invitation. On accept, it also adds a FriendStatus for the
 * sender, creating the friend map first if it is null.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Answers a friend invitation: the invitation is removed and, when accepted, the sender becomes a friend
    /// </summary>
    public class ReplyFriendInviteGOP : GameOPBase
    {
        public string senderID;
        public bool accept;

        public ReplyFriendInviteGOP(string senderID, bool accept)
        {
            this.senderID = senderID;
            this.accept = accept;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            if (senderID == null || playerData.pendingFriend == null || !playerData.pendingFriend.ContainsKey(senderID)) {
                return GameOPResultCode.CantFindPendingFriendError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                playerData.pendingFriend.Remove(senderID);

                if (accept) {
                    if (playerData.friendStatus == null) {
                        playerData.friendStatus = new Dictionary<string, FriendStatus>();
                    }
                    // An existing friend entry is kept as it is, so accepting a sender who is
                    // already a friend only clears the invitation.
                    if (!playerData.friendStatus.ContainsKey(senderID)) {
                        playerData.friendStatus.Add(senderID, new FriendStatus(senderID, false));
                    }
                }
            }

            return result;
        }
    }
}
