/*
 * Reply to GooglePlayPurchaseGetToken that carries one token string under tag 10.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GooglePlayPurchaseGetTokenResponse : ResponseBase
    {
        [ProtoMember(10)]
        public string Token;


        private GooglePlayPurchaseGetTokenResponse()
        {
            
        }

        /// <summary>
        /// Stores the token as passed; nothing checks for a null or empty string.
        /// </summary>
        public GooglePlayPurchaseGetTokenResponse(string token)
        {
            Token = token;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.GooglePlayPurchaseGetToken;
            }
        }

    }
}
