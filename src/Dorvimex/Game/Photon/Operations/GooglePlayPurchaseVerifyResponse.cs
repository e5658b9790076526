/*
 * Reply to GooglePlayPurchaseVerify that carries a result of its own
 * GooglePlayPurchaseVerifyResultCode type, rather than GameOPResultCode, under tag 10 and an order
 * id string under tag 20.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GooglePlayPurchaseVerifyResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GooglePlayPurchaseVerifyResultCode Result;

        [ProtoMember(20)]
        public string OrderID; 


        private GooglePlayPurchaseVerifyResponse()
        {
            
        }

        /// <summary>
        /// Stores both values as passed; orderID may be null.
        /// </summary>
        public GooglePlayPurchaseVerifyResponse(GooglePlayPurchaseVerifyResultCode result, string orderID)
        {
            Result = result;
            OrderID = orderID;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.GooglePlayPurchaseVerify;
            }
        }
    }
}
