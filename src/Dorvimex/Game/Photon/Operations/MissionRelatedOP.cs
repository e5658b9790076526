/*
 * Declares protobuf-net request and response pairs for five mission operations, and each pair
 * shares one byte Code from 41 to 45. CancelNewMissionFlag (45) sends a list of integer IDs and
 * returns one. The three Complete operations (Point 41, Normal 42, DailyFree 43) each send a
 * mission key. Each returns the key, a GameOPResultCode, one FinalRewardData and a list of chest
 * entities. CompletePointMission also returns a PlayerMissionDBEntity named newChestMission.
 * RenewNormalMission (44) sends a key and a diamond flag, and returns the old key, a new mission,
 * a remaining time and removeItems.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    #region CancelNewMissionFlagOP
    [ProtoContract]
    public class CancelNewMissionFlagRequest : RequestBase
    {
        [ProtoMember(10)]
        public List<int> missionIDList;

        private CancelNewMissionFlagRequest() { }

        /// <summary>
        /// Stores the caller's list reference as it is, so changes to that list before
        /// serialization alter what is sent; a null list puts nothing on the wire.
        /// </summary>
        public CancelNewMissionFlagRequest(List<int> indexList) => missionIDList = indexList;

        public override byte Code { get { return 45; } }
    }

    /// <summary>
    /// Fields and tags match CancelNewCardFlagResponse exactly; only Code differs, 45 here and 17
    /// there.
    /// </summary>
    [ProtoContract]
    public class CancelNewMissionFlagResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public List<int> missionIDList;

        private CancelNewMissionFlagResponse() { }

        public CancelNewMissionFlagResponse(GameOPResultCode result, List<int> missionIndexList)
        {
            this.Result = result;
            this.missionIDList = missionIndexList;
        }

        public override byte Code { get { return 45; } }
    }
    #endregion

    #region CompleteDailyFreeMissionRequest
    [ProtoContract]
    public class CompleteDailyFreeMissionRequest : RequestBase
    {
        [ProtoMember(10)]
        public int missionKey;

        private CompleteDailyFreeMissionRequest() { }

        public CompleteDailyFreeMissionRequest(int missionKey) => this.missionKey = missionKey;

        public override byte Code { get { return 43; } }
    }

    [ProtoContract]
    public class CompleteDailyFreeMissionResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public int missionKey;

        /// <summary>
        /// Rewards granted directly arrive as one FinalRewardData, while chests arrive separately
        /// as a list at tag 40.
        /// </summary>
        [ProtoMember(30)]
        public Data.FinalRewardData directRewards;

        [ProtoMember(40)]
        public List<ChestDBEntity> chestRewards;

        private CompleteDailyFreeMissionResponse() { }

        /// <summary>
        /// The mission key comes first here, ahead of the result code, the reverse of most response
        /// constructors in these files.
        /// </summary>
        public CompleteDailyFreeMissionResponse(int missionKey, GameOPResultCode resultCode, Data.FinalRewardData directRewards, List<ChestDBEntity> chestRewards)
        {
            this.missionKey = missionKey;
            Result = resultCode;
            this.directRewards = directRewards;
            this.chestRewards = chestRewards;
        }

        public override byte Code { get { return 43; } }
    }
    #endregion

    #region CompleteNormalMissionOP
    [ProtoContract]
    public class CompleteNormalMissionRequest : RequestBase
    {
        [ProtoMember(10)]
        public int missionKey;

        private CompleteNormalMissionRequest() { }

        public CompleteNormalMissionRequest(int missionKey) => this.missionKey = missionKey;

        public override byte Code { get { return 42; } }
    }

    /// <summary>
    /// Same fields, tags and constructor order as CompleteDailyFreeMissionResponse; only Code
    /// differs, 42 against 43.
    /// </summary>
    [ProtoContract]
    public  class CompleteNormalMissionResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public int missionKey;

        [ProtoMember(30)]
        public Data.FinalRewardData directRewards;

        [ProtoMember(40)]
        public List<ChestDBEntity> chestRewards;

        private CompleteNormalMissionResponse() { }

        public CompleteNormalMissionResponse(int missionKey, GameOPResultCode resultCode, Data.FinalRewardData directRewards, List<ChestDBEntity> chestRewards)
        {
            this.missionKey = missionKey;
            Result = resultCode;
            this.directRewards = directRewards;
            this.chestRewards = chestRewards;
        }

        public override byte Code { get { return 42; } }
    }
    #endregion

    #region CompletePointMissionOP
    [ProtoContract]
    public class CompletePointMissionRequest : RequestBase
    {
        [ProtoMember(10)]
        public int missionKey;

        private CompletePointMissionRequest() { }

        public CompletePointMissionRequest(int missionKey) => this.missionKey = missionKey;

        public override byte Code { get { return 41; } }
    }

    [ProtoContract]
    public class CompletePointMissionResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public int missionKey;

        [ProtoMember(30)]
        public Data.FinalRewardData directRewards;

        [ProtoMember(40)]
        public List<ChestDBEntity> chestRewards;

        /// <summary>
        /// Tag 50 exists only on this response among the three Complete responses, so a decoder of
        /// either of the other two types would skip it as an unknown field.
        /// </summary>
        [ProtoMember(50)]
        public PlayerMissionDBEntity newChestMission;

        private CompletePointMissionResponse() { }

        public CompletePointMissionResponse(int missionKey, GameOPResultCode resultCode, Data.FinalRewardData directRewards, List<ChestDBEntity> chestRewards,
            PlayerMissionDBEntity newChestMission)
        {
            this.missionKey = missionKey;
            Result = resultCode;
            this.directRewards = directRewards;
            this.chestRewards = chestRewards;
            this.newChestMission = newChestMission;
        }

        public override byte Code { get { return 41; } }
    }
    #endregion

    #region RenewlNormalMissionOP
    [ProtoContract]
    public class RenewNormalMissionRequest : RequestBase
    {
        [ProtoMember(10)]
        public int missionKey;

        /// <summary>
        /// Sent as a protobuf bool at tag 20. protobuf-net by default leaves out a false value, and
        /// a missing field decodes as false, so the receiver gets false either way.
        /// </summary>
        [ProtoMember(20)]
        public bool isUsingDiamond;

        private RenewNormalMissionRequest() { }

        public RenewNormalMissionRequest(int missionKey, bool isUsingDiamond)
        {
            this.missionKey = missionKey;
            this.isUsingDiamond = isUsingDiamond;

        }
        public override byte Code { get { return 44; } }
    }

    [ProtoContract]
    public  class RenewNormalMissionResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        /// <summary>
        /// Tag 15 sits between 10 and 20, so tags here are not in steps of ten. They must stay
        /// unchanged for already encoded data to decode the same way.
        /// </summary>
        [ProtoMember(15)]
        public int oldMissionKey;

        [ProtoMember(20)]
        public PlayerMissionDBEntity newMission;

        [ProtoMember(30)]
        public int newRemainTime;

        [ProtoMember(40)]
        public Data.FinalRewardData removeItems;

        private RenewNormalMissionResponse() { }

        /// <summary>
        /// The first parameter has the same name as the field, so this.Result is needed to assign
        /// the field rather than assigning the parameter to itself.
        /// </summary>
        public RenewNormalMissionResponse(GameOPResultCode Result, int oldMissionKey, PlayerMissionDBEntity newMission, int newRemainTime, Data.FinalRewardData removeItems)
        {
            this.Result = Result;
            this.oldMissionKey = oldMissionKey;
            this.newMission = newMission;
            this.newRemainTime = newRemainTime;
            this.removeItems = removeItems;
        }

        public override byte Code { get { return 44; } }
    }
    #endregion
}
