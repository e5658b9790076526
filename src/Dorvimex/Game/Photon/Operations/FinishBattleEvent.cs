/*
 * Defines the end-of-battle event and its per-player rating record. FinishBattleEvent carries the
 * result code, a table of PlayerELOChange entries keyed by string, the chest status, the deck id
 * used, and an optional final reward and chest entity, each under its own protobuf tag.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using FenleLin;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Data;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Holds one player's rating change, and protobuf-net fills it through the public setters. The
    /// three rating numbers are stored independently, so nothing checks that afterElo equals
    /// originElo plus eloChange.
    /// </summary>
    [ProtoContract]
    public class PlayerELOChange
    {
        public PlayerELOChange() { }

        [ProtoMember(10)]
        public string playerId { get; set; }
        [ProtoMember(20)]
        public int originElo { get; set; }
        [ProtoMember(30)]
        public int afterElo { get; set; }
        [ProtoMember(40)]
        public int eloChange { get; set; }
        [ProtoMember(50)]
        public EBattleResult battleResult { get; set; }
    }

    [ProtoContract]
    public class FinishBattleEvent : EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// The code does not tie the dictionary keys to the playerId inside each entry.
        /// </summary>
        [ProtoMember(20)]
        public Dictionary<string, PlayerELOChange> eloTable;

        [ProtoMember(25)]
        public EAfterBattleChestStatus chestStatus;
        [ProtoMember(27)]
        public int usedDeckID;
        [ProtoMember(30)]
        public FinalRewardData finalReward;
        [ProtoMember(40)]
        public ChestDBEntity chestDBEntity;

        private FinishBattleEvent()
        {
        }

        /// <summary>
        /// The final reward and the chest default to null, so callers with nothing to give can
        /// leave them out.
        /// </summary>
        public FinishBattleEvent(GameOPResultCode result,
                                Dictionary<string, PlayerELOChange> eloTable,
                                EAfterBattleChestStatus chestStatus, int usedDeckID, 
                                FinalRewardData finalRewardData = null,
                                ChestDBEntity chest = null)
        {
            this.result = result;
            this.eloTable = eloTable;
            this.chestStatus = chestStatus;
            this.usedDeckID = usedDeckID;
            finalReward = finalRewardData;
            chestDBEntity = chest;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.StartBattle;
            }
        }
    }
}
