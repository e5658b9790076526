/*
 * Reply to the ScAck operation that carries only a result code under tag 10.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SCAckResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        /// <summary>
        /// Private constructor reserved for the serializer.
        /// </summary>
        private SCAckResponse()
        {

        }

        public SCAckResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.ScAck;
            }
        }
    }
}
