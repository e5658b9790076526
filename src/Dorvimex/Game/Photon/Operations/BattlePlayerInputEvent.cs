/*
 * Event that pushes one player input action to clients, serialized under tag 10 and sharing the
 * BattlePlayerInput code with BattlePlayerInputRequest and BattlePlayerInputResponse.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using FenleLin;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class BattlePlayerInputEvent : EventBase
    {
        [ProtoMember(10)]
        public PlayerInputActionBase pia;

        /// <summary>
        /// Private constructor reserved for the serializer.
        /// </summary>
        private BattlePlayerInputEvent()
        {
        }

        public BattlePlayerInputEvent(PlayerInputActionBase pia)
        {
            this.pia = pia;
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
