using System.Collections.Generic;
using ProtoBuf;

namespace Dorvimex.Game.Data
{
    /// <summary>
    /// Rewards ready to be applied to a player (see ApplyFinalRewardGOP)
    /// </summary>
    [ProtoContract]
    public class FinalRewardData
    {
        /// <summary>
        /// Starts empty so callers can AddRange without a null check.
        /// </summary>
        [ProtoMember(10)]
        public List<SingleFinalRewardData> rewards = new List<SingleFinalRewardData>();
    }
}
