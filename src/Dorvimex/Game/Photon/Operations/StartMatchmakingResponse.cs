/*
 * Reply to the StartMatchmaking operation that carries only a result code under tag 10.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class StartMatchmakingResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        /// <summary>
        /// Private constructor reserved for the serializer.
        /// </summary>
        private StartMatchmakingResponse()
        {
        }

        public StartMatchmakingResponse(GameOPResultCode result)
        {
            Result = result;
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
