/*
 * Request carrying the login data for the BindingWithFacebook operation, serialized as a single
 * protobuf member under tag 10.
 */
using UnityEngine;
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Data;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class BindingWithFacebookRequest : RequestBase
    {
        [ProtoMember(10)]
        public LoginData bindingData;
        /// <summary>
        /// Private parameterless constructor kept for the serializer; callers go through the public
        /// one.
        /// </summary>
        private BindingWithFacebookRequest()
        {
        }

        public BindingWithFacebookRequest(LoginData bindingData)
        {
            this.bindingData = bindingData;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.BindingWithFacebook;
            }
        }
    }
}
