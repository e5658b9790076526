/*
 * Reply to the UpdatePayload operation that carries only a result code under tag 10.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class UpdatePayloadResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Private constructor reserved for the serializer.
        /// </summary>
        private UpdatePayloadResponse()
        {
        }

        public UpdatePayloadResponse(GameOPResultCode result)
        {
            this.result = result;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.UpdatePayload;
            }
        }

    }
}
