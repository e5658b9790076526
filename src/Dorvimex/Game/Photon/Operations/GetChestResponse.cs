/*
 * Reply to the GetChest operation that carries a result code under tag 10 and the chest database
 * record under tag 20.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetChestResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public ChestDBEntity Chest;


        private GetChestResponse()
        {
        }

        /// <summary>
        /// Stores both values as passed; chest may be null.
        /// </summary>
        public GetChestResponse(GameOPResultCode result, ChestDBEntity chest)
        {
            Chest = chest;
            Result = result;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.GetChest;
            }
        }

    }
}
