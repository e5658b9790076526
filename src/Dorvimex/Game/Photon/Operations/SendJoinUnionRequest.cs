/*
 * Protobuf request that asks to join the union with the given name, under operation code 51. The
 * private constructor lets the serializer create an empty instance.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SendJoinUnionRequest : RequestBase
    {
        [ProtoMember(10)] public string unionName;

        private SendJoinUnionRequest()
        {
        }

        public SendJoinUnionRequest(string unionName) : base()
        {
            this.unionName = unionName;
        }

        public override byte Code
        {
            get { return 51; }
        }
    }
}
