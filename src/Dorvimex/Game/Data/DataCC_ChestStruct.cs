using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using ProtoBuf;

namespace Dorvimex.Game.Data {
    /// <summary>
    /// Wrapper that contains both chestDBEntity & all of its ChestRewardDBEntity
    /// + Client side can use its modifierDBTable for query
    /// + Server side can serialize this data & send to client instead of single ChestDBEntity chestDB
    /// </summary>
	[ProtoContract]
    public class ChestEssentialRewardData {
        /// <summary>
        /// Protobuf tag numbers identify each field on the wire. Renumbering them breaks data
        /// already exchanged between server and client.
        /// </summary>
        [ProtoMember(10)]
        public ChestDBEntity chestBaseData;
        
        [ProtoMember(20)]
        public Dictionary<int, SingleChestEssentialReward> chestRewardDBTable;

        /// <summary>
        /// This only checks for nulls, so an empty reward table still counts as valid.
        /// </summary>
        public bool isValid() {
            if(chestBaseData == null || chestRewardDBTable == null)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Wrapper that contains all modification from player for changable & selectable reward DB
    /// +Player's modifike are saved in chestRewardDataQueue queue in MainPlayerData
    /// +When request, use this instance for serialization & sending
    /// </summary>

    [ProtoContract]
    public class PlayerSeleteOrChangeForChest {
        /// <summary>
        /// Both dictionaries start empty so callers can add entries without a null check.
        /// </summary>
        [ProtoMember(10)]
        public Dictionary<int, int> selectData = new Dictionary<int, int>();
        [ProtoMember(20)]
        public Dictionary<int, int> changeData = new Dictionary<int, int>();
    }

    /// <summary>
    /// A snug-fit class for ChestRewardDBEntity & 2 list of ChestSelectable/ChangableRewardDBEntity
    /// + Store in chestRewardDBTable
    /// + Use for single query search
    /// </summary>
	[ProtoContract]
    public class SingleChestEssentialReward {
        [ProtoMember(10)]
        public ChestRewardDBEntity rewardData;
        
        /// <summary>
        /// Either table is null when the reward has no selectable or changeable entries.
        /// </summary>
        [ProtoMember(20)]
        public Dictionary<int, ChestSelectableRewardDBEntity> selectableCardTable;
        
        [ProtoMember(30)]
        public Dictionary<int, ChestChangableRewardDBEntity> changeableCardTable;
    }
}
