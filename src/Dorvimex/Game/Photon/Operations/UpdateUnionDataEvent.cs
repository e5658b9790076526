/*
 * Protobuf event that sends a result code and a UnionData object to a client, under event code 25.
 * The private constructor lets the serializer create an empty instance.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class UpdateUnionDataEvent : EventBase
    {
        [ProtoMember(10)] public GameOPResultCode Result;
        /// <summary>
        /// Tag 20 carries the whole UnionData, so UnionData must itself be serializable by
        /// protobuf.
        /// </summary>
        [ProtoMember(20)] public UnionData unionData;

        private UpdateUnionDataEvent()
        {
        }

        public UpdateUnionDataEvent(GameOPResultCode resultCode, UnionData unionData) : base()
        {
            this.unionData = unionData; this.Result = resultCode;
        }

        public override byte Code
        {
            get { return 25; }
        }
    }
}
