/*
 * Reply to the SendMailAdmin operation that carries only a result code under tag 10.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SendMailAdminResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        /// <summary>
        /// Private constructor reserved for the serializer.
        /// </summary>
        private SendMailAdminResponse()
        {
        }

        public SendMailAdminResponse(GameOPResultCode result)
        {
            Result = result;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.SendMailAdmin;
            }
        }

    }
}
