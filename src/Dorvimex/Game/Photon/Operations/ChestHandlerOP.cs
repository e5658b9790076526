/*
 * Declares protobuf-net request and response pairs for four chest operations, and each pair shares
 * one byte Code: ChestStartCountDown 18, FinishOpenChest 29, OpenChestByDiamond 21 and OpenChest
 * 12. Every request carries a chest key, and FinishOpenChest also carries the player's selection.
 * Every response carries a GameOPResultCode at tag 10. At tag 20 a response carries either the
 * chest key or reward data. OpenChestResponseLog has no Code and keeps only the chest base data
 * from a reward, for logging the code-12 outcome.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    #region ChestStartCountDownOP
    [ProtoContract]
    public class ChestStartCountDownRequest : RequestBase
    {
        [ProtoMember(10)]
        public int chestKey;

        private ChestStartCountDownRequest() { }

        public ChestStartCountDownRequest(int chestKey) => this.chestKey = chestKey;

        public override byte Code { get { return 18; } }
    }

    [ProtoContract]
    public class ChestStartCountDownResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        /// <summary>
        /// Tag 20 holds the chest key here, while the other chest responses put reward data under
        /// that same number; tags only need to be unique within one message type.
        /// </summary>
        [ProtoMember(20)]
        public int chestKey;

        private ChestStartCountDownResponse() { }

        public ChestStartCountDownResponse(GameOPResultCode result, int chestKey)
        {
            this.chestKey = chestKey;
            this.Result = result;
        }

        public override byte Code { get { return 18; } }
    }
    #endregion

    #region FinishOpenChestOP
    [ProtoContract]
    public class FinishOpenChestRequest : RequestBase
    {
        [ProtoMember(10)]
        public int chestKey;

        [ProtoMember(20)]
        public PlayerSeleteOrChangeForChest selectionForChest;

        private FinishOpenChestRequest() { }

        public FinishOpenChestRequest( int chestKey, PlayerSeleteOrChangeForChest selecttionForChest)
        {
            this.chestKey = chestKey;
            this.selectionForChest = selecttionForChest;
        }

        public override byte Code { get { return 29; } }
    }

    [ProtoContract]
    public class FinishOpenChestResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        /// <summary>
        /// Finishing returns FinalRewardData, a different type from the ChestEssentialRewardData
        /// that codes 12 and 21 return.
        /// </summary>
        [ProtoMember(20)]
        public FinalRewardData rewardData;

        private FinishOpenChestResponse() { }

        public FinishOpenChestResponse(GameOPResultCode result, FinalRewardData rewardData)
        {
            Result = result;
            this.rewardData = rewardData;
        }

        public override byte Code { get { return 29; } }
    }
    #endregion

    #region OpenChestByDiamondOP
    [ProtoContract]
    public class OpenChestByDiamondRequest : RequestBase
    {
        [ProtoMember(10)]
        public int chestKey;

        private OpenChestByDiamondRequest() { }

        public OpenChestByDiamondRequest(int chestKey)
        {
            this.chestKey = chestKey;
        }

        public override byte Code { get { return 21; } }
    }

    [ProtoContract]
    public class OpenChestByDiamondResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        /// <summary>
        /// OpenChestByDiamondResponse and OpenChestResponse both hold ChestEssentialRewardData at
        /// tag 20, so a client can read the reward payloads of codes 21 and 12 the same way.
        /// </summary>
        [ProtoMember(20)]
        public ChestEssentialRewardData rewardData;

        private OpenChestByDiamondResponse() { }

        public OpenChestByDiamondResponse(GameOPResultCode result, ChestEssentialRewardData rewardData)
        {
            Result = result;
            this.rewardData = rewardData;
        }

        public override byte Code { get { return 21; } }
    }
    #endregion

    #region OpenChestOP
    [ProtoContract]
    public class OpenChestRequest : RequestBase
    {
        [ProtoMember(10)]
        public int chestKey;

        private OpenChestRequest() { }

        public OpenChestRequest(int chestKey) => this.chestKey = chestKey;

        public override byte Code { get { return 12; } }
    }

    [ProtoContract]
    public class OpenChestResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public ChestEssentialRewardData rewardData;

        private OpenChestResponse() { }

        public OpenChestResponse(GameOPResultCode result, ChestEssentialRewardData rewardData)
        {
            Result = result;
            this.rewardData = rewardData;
        }

        public override byte Code { get { return 12; } }
    }

    [ProtoContract]
    public class OpenChestResponseLog
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public ChestDBEntity chestBaseData;

        private OpenChestResponseLog() { }

        /// <summary>
        /// Takes the full reward data but stores only rewardData.chestBaseData, so a log entry
        /// leaves out the rest of the reward. A null rewardData throws NullReferenceException.
        /// </summary>
        public OpenChestResponseLog(GameOPResultCode result, ChestEssentialRewardData rewardData)
        {
            Result = result;
            this.chestBaseData = rewardData.chestBaseData;
        }
    }
    #endregion
}
