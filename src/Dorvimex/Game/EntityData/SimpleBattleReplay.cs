using System.Collections.Generic;
using ProtoBuf;

namespace Dorvimex.Game.EntityData
{
    /// <summary>
    /// Summary of a recorded battle, for a list of replays (the whole replay is a CompleteBattleReplay)
    /// </summary>
    [ProtoContract]
    public class SimpleBattleReplay
    {
        /// <summary>
        /// Uses the same field numbers as CompleteBattleReplay, 10 and 20. A serialized
        /// CompleteBattleReplay can be read as this class, and its other fields are skipped.
        /// </summary>
        [ProtoMember(10)]
        public BattleRecordDBEntity recordBase;

        [ProtoMember(20)]
        public SortedDictionary<int, BattleRecordPlayerDBEntity> players;

        public SimpleBattleReplay()
        {
        }
    }
}
