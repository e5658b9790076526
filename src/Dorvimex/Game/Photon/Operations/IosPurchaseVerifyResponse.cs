/*
 * Reply to IosPurchaseVerify that carries an IosPurchaseVerifyResultCode under tag 10 and a
 * product id string under tag 20, the same layout as GooglePlayPurchaseVerifyResponse.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class IosPurchaseVerifyResponse : ResponseBase
    {
        [ProtoMember(10)]
        public IosPurchaseVerifyResultCode Result;

        [ProtoMember(20)]
        public string ProductID; 


        private IosPurchaseVerifyResponse()
        {
            
        }

        /// <summary>
        /// Stores both values as passed; productID may be null.
        /// </summary>
        public IosPurchaseVerifyResponse(IosPurchaseVerifyResultCode result, string productID)
        {
            Result = result;
            ProductID = productID;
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
