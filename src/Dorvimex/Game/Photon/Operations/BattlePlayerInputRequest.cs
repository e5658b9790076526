/*
 * Request that sends one player input action for a room, with room id, player id and action
 * carried under tags 10, 20 and 30 and the BattlePlayerInput code.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using FenleLin;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class BattlePlayerInputRequest : RequestBase
    {
        [ProtoMember(10)]
        public int roomId;

        [ProtoMember(20)]
        public string playerId;

        [ProtoMember(30)]
        public PlayerInputActionBase action;

        private BattlePlayerInputRequest()
        {
        }

        /// <summary>
        /// Stores the three values as given; no check is made on null ids or a null action.
        /// </summary>
        public BattlePlayerInputRequest(int roomId, string playerId, PlayerInputActionBase action)
        {
            this.roomId = roomId;
            this.playerId = playerId;
            this.action = action;
        }

        override public byte Code
        {
            get
            {
                return (byte)OperationCode.BattlePlayerInput;
            }
        }

    }
}
