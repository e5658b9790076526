using ProtoBuf;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.Data
{
    /// <summary>
    /// The union of a player (union is null when the player is in no union)
    /// </summary>
    [ProtoContract]
    public class UnionData
    {
        [ProtoMember(10)]
        public UnionDBEntity union;

        public UnionData()
        {

        }

        /// <summary>
        /// The membership of a player in the union, or null
        /// </summary>
        public UnionMemberDBEntity GetMember(string playerKey)
        {
            if (union == null || union.unionMembers == null) {
                return null;
            }

            // Null entries are skipped; returns the first member whose key matches, or null when
            // none does.
            return union.unionMembers.Find(member => member != null && member.MemberKey == playerKey);
        }
    }
}
