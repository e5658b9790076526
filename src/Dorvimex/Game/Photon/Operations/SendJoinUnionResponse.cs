/*
 * Protobuf response that returns a single result code for the union join. It uses operation code
 * 51, the same code as SendJoinUnionRequest.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SendJoinUnionResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode Result;

        private SendJoinUnionResponse() { }

        public SendJoinUnionResponse(GameOPResultCode resultCode) : base() { Result = resultCode; }

        public override byte Code
        {
            get { return 51; }
        }
    }
}
