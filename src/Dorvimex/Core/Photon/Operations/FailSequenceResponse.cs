/*
 * Response message carrying a single operation id, serialized by protobuf-net under tag 10 and
 * identified by the FailSequence operation code.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;


namespace Dorvimex.Core.Photon.Operations
{
    [ProtoContract]
    public class FailSequenceResponse : ResponseBase
    {
        [ProtoMember(10)]
        public int startOPId;


        /// <summary>
        /// Parameterless constructor kept private so that only the serializer uses it when
        /// rebuilding a message.
        /// </summary>
        private FailSequenceResponse()
        {
        }

        public FailSequenceResponse(int startOPId)
        {
            this.startOPId = startOPId;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.FailSequence;
            }
        }
    }

}
