/*
 * Reply to GetAndOpenChest that carries a result code, a new chest id and the chest reward under
 * tags 10, 15 and 20.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Data;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetAndOpenChestResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;
        [ProtoMember(15)]
        public int NewChestID;
        [ProtoMember(20)]
        public ChestRewardData Reward;

        private GetAndOpenChestResponse()
        {
        }

        /// <summary>
        /// Stores the three values as given; the constructor accepts a null Reward.
        /// </summary>
        public GetAndOpenChestResponse(GameOPResultCode result, int NewChestID, ChestRewardData Reward)
        {
            this.Reward = Reward;
            Result = result;
            this.NewChestID = NewChestID;
            
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.GetAndOpenChest;
            }
        }

    }
}
