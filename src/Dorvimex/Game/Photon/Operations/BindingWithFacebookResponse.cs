/*
 * Reply to the BindingWithFacebook operation, carrying a result code under tag 10 and a player
 * database record under tag 30.
 */
using UnityEngine;
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class BindingWithFacebookResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;
        [ProtoMember(30)]
        public PlayerDBEntity retData;
        private BindingWithFacebookResponse()
        {
        }

        /// <summary>
        /// Both values are stored as passed, and the constructor accepts a null record.
        /// </summary>
        public BindingWithFacebookResponse(GameOPResultCode result, PlayerDBEntity playerDBData)
        {
            Result = result;
            this.retData = playerDBData;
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
