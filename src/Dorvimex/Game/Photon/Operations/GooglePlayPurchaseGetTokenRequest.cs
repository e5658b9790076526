/*
 * Request for the GooglePlayPurchaseGetToken operation; its constructors set no data. Its only
 * serialized member is a private list of string and time pairs under tag 1, which starts empty in
 * each instance.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{


    [ProtoContract]
    public class GooglePlayPurchaseGetTokenRequest : RequestBase
    {


        /// <summary>
        /// Private constructor reserved for the serializer.
        /// </summary>
        private GooglePlayPurchaseGetTokenRequest()
        {
        }

        public GooglePlayPurchaseGetTokenRequest(int redundantInt)
        {

        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.GooglePlayPurchaseGetToken;
            }
        }

        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
    }
}
