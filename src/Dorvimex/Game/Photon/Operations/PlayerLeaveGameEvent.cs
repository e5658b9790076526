/*
 * Event that carries a single result code under tag 10 and is identified by the PlayerLeaveGame
 * code.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class PlayerLeaveGameEvent : EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        /// <summary>
        /// Private constructor reserved for the serializer.
        /// </summary>
        private PlayerLeaveGameEvent()
        {
        }

        public PlayerLeaveGameEvent(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.PlayerLeaveGame;
            }
        }


    }
}
