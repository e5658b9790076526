/*
 * Request for the GooglePlayPurchaseVerify operation that carries the purchase data as one string
 * under tag 10.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GooglePlayPurchaseVerifyRequest : RequestBase
    {
        [ProtoMember(10)]
        public string PurchaseData;


        private GooglePlayPurchaseVerifyRequest()
        {
        }

        /// <summary>
        /// Keeps the purchase data exactly as given, without parsing or validating it.
        /// </summary>
        public GooglePlayPurchaseVerifyRequest(string purchaseData)
        {
            PurchaseData = purchaseData;
        }

        override public byte Code
        {
            get
            {
                return (byte)OperationCode.GooglePlayPurchaseVerify;
            }
        }


    }
}
