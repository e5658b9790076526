/*
 * Event that carries a result code under tag 10 and is identified by the PhotonClientDisconnect
 * code.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ClientDisconnectEvent : EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        public ClientDisconnectEvent(GameOPResultCode Result)
        {
            this.Result = Result;
        }

        /// <summary>
        /// Private parameterless constructor reserved for the serializer, declared after the public
        /// one.
        /// </summary>
        private ClientDisconnectEvent()
        {
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.PhotonClientDisconnect;
            }
        }

    }
}
