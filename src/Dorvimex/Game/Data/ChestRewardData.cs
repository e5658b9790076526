using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Data
{
    /// <summary>
    /// The content of an opened chest, slot by slot
    /// </summary>
    [ProtoContract]
    public class ChestRewardData
    {
        /// <summary>
        /// One slot of the chest: a card (Param0 = card id) and its pieces, or money, or diamonds
        /// </summary>
        [ProtoContract]
        public class Slot
        {
            /// <summary>
            /// These tag numbers define the wire format; changing one stops data written under the
            /// old number from being read into this field.
            /// </summary>
            [ProtoMember(10)]
            public RewardType TypeOfReward;
            [ProtoMember(20)]
            public int Param0;
            [ProtoMember(30)]
            public int NumberOfData;
        }

        [ProtoMember(10)]
        public List<Slot> Slots = new List<Slot>();
    }
}
