/*
 * Event that carries a result code under tag 10 and is identified by the PhotonFailToConnect code.
 * It has the same shape as ClientDisconnectEvent and differs from it only in that code.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ClientFailToConnectEvent : EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        public ClientFailToConnectEvent(GameOPResultCode Result)
        {
            this.Result = Result;
        }

        private ClientFailToConnectEvent()
        {
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.PhotonFailToConnect;
            }
        }

    }
}
