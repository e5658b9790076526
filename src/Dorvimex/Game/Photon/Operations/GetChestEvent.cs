/*
 * Event that pushes a chest record along with a result code under tags 10 and 20, sent with the
 * UpdateChest code. Its fields match GetChestResponse; the two differ only in the operation code.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetChestEvent : EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public ChestDBEntity Chest;

        /// <summary>
        /// Private constructor reserved for the serializer.
        /// </summary>
        private GetChestEvent()
        {
        }

        public GetChestEvent(GameOPResultCode result, ChestDBEntity chest)
        {
            Chest = chest;
            Result = result;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.UpdateChest;
            }
        }
    }
}
