/*
 * Request for the StartMatchmaking operation that carries one deck key under tag 10.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class StartMatchmakingRequest : RequestBase
    {
        [ProtoMember(10)]
        public int usingDeckKey;

        private StartMatchmakingRequest()
        {
        }

        /// <summary>
        /// The parameter is named usingDeckIndex, but its value is stored unchanged in
        /// usingDeckKey.
        /// </summary>
        public StartMatchmakingRequest(int usingDeckIndex)
        {
            this.usingDeckKey = usingDeckIndex;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.StartMatchmaking;
            }
        }

    }
}
