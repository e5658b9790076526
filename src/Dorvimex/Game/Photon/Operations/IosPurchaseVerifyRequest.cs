/*
 * Request for the IosPurchaseVerify operation that carries a receipt string under tag 10.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class IosPurchaseVerifyRequest : RequestBase
    {
        [ProtoMember(10)]
        public string Receipt;

        private IosPurchaseVerifyRequest()
        {
        }

        /// <summary>
        /// Stores the receipt as given, with no check on its content.
        /// </summary>
        public IosPurchaseVerifyRequest(string receipt)
        {
            Receipt = receipt;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.IosPurchaseVerify;
            }
        }
    }
}
