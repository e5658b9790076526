/*
 * Request for the ScAck operation that carries a room id under tag 10 and a player id under tag
 * 20.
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
    public class SCAckRequest : RequestBase
    {
        [ProtoMember(10)]
        public int roomId;

        [ProtoMember(20)]
        public string playerId;

        private SCAckRequest()
        {
        }

        /// <summary>
        /// Stores both ids as given, with no validation.
        /// </summary>
        public SCAckRequest(int roomId, string playerId)
        {
            this.roomId = roomId;
            this.playerId = playerId;
        }

        override public byte Code
        {
            get
            {
                return (byte)OperationCode.ScAck;
            }
        }

    }
}
