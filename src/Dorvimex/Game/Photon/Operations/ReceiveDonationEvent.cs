/*
 * Protobuf event that sends a result code and a card ID to a client, identified by code 26. The
 * private constructor lets the serializer build an empty instance.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ReceiveDonationEvent : EventBase
    {
        /// <summary>
        /// The ProtoMember tags 10 and 20 set the wire fields, so changing them breaks messages
        /// between sides built with different tags.
        /// </summary>
        [ProtoMember(10)] public GameOPResultCode Result;
        [ProtoMember(20)] public int cardID;
        private ReceiveDonationEvent()
        {
        }

        public ReceiveDonationEvent(GameOPResultCode resultCode, int cardID) : base()
        {
            this.Result = resultCode;
            this.cardID = cardID;
        }

        public override byte Code
        {
            get { return 26; }
        }
    }
}
