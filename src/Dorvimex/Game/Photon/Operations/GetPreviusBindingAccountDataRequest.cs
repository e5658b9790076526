/*
 * Request for the GetPreviusBindingAccountData operation that sends one string id under tag 10.
 */
using UnityEngine;
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetPreviusBindingAccountDataRequest : RequestBase
    {
        [ProtoMember(10)]
        public string userFBID;
        private GetPreviusBindingAccountDataRequest()
        {
        }

        /// <summary>
        /// Stores the id as passed, with no null or empty check.
        /// </summary>
        public GetPreviusBindingAccountDataRequest(string userFBID)
        {
            this.userFBID = userFBID;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.GetPreviusBindingAccountData;
            }
        }
    }
}
