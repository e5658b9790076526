/*
 * Protobuf record that pairs a binding result with the player's database entity; it has no base
 * class and no operation code.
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
    public class BindingWithFacebookResponseLog
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;
        [ProtoMember(30)]
        public PlayerDBEntity playerDBEntity;
        private BindingWithFacebookResponseLog()
        {
        }

        /// <summary>
        /// Reads playerDBEntity from playerData, so playerData must not be null.
        /// </summary>
        public BindingWithFacebookResponseLog(GameOPResultCode result, PlayerData playerData)
        {
            Result = result;
            playerDBEntity = playerData.playerDBEntity;
        }
    }
}
