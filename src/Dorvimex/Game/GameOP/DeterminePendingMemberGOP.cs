/*
 * Settles one join request for the caller's union. check requires the caller to be a member, the
 * player to be pending and, for an accept, a free place. execute removes the player from the
 * pending list and, on accept, adds a member entry.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Accepts or refuses a player who asked to join the union
    /// </summary>
    public class DeterminePendingMemberGOP : GameOPBase
    {
        public string playerID;
        public bool accept;

        public DeterminePendingMemberGOP(string playerID, bool accept)
        {
            this.playerID = playerID;
            this.accept = accept;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            if (playerData.playerUnion == null || playerData.playerUnion.GetMember(playerData.playerDBEntity.PlayerKey) == null) {
                return GameOPResultCode.NotInUnionError;
            }

            UnionDBEntity union = playerData.playerUnion.union;
            if (playerID == null || union.pendingMember == null || !union.pendingMember.Contains(playerID)) {
                return GameOPResultCode.CantFindPendingMemberError;
            }

            // A MaxMember of 0 or less means no cap. With a cap of 30 and 30 members an accept is
            // refused, while a refusal is allowed even when the union is full.
            if (accept && union.MaxMember > 0 && union.unionMembers.Count >= union.MaxMember) {
                return GameOPResultCode.UnionMemberFullError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                UnionDBEntity union = playerData.playerUnion.union;
                union.pendingMember.Remove(playerID);

                // A player who is already a member is only dropped from the pending list, so no
                // second entry is made.
                if (accept && playerData.playerUnion.GetMember(playerID) == null) {
                    // The member key is one above the largest existing key and at least 1, and the
                    // member name is set to the player id.
                    int newKey = 1;
                    foreach (UnionMemberDBEntity member in union.unionMembers) {
                        if (member != null && member.Key >= newKey) {
                            newKey = member.Key + 1;
                        }
                    }

                    union.unionMembers.Add(new UnionMemberDBEntity() {
                        Key = newKey,
                        UnionKey = union.Key,
                        MemberKey = playerID,
                        MemberName = playerID
                    });
                }
            }

            return result;
        }
    }
}
