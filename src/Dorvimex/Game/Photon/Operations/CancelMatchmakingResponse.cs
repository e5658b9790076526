/*
 * Reply to the CancelStartMatchmaking operation that carries only a result code under tag 10.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class CancelMatchmakingResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        /// <summary>
        /// Private constructor kept for the serializer.
        /// </summary>
        private CancelMatchmakingResponse()
        { }

        public CancelMatchmakingResponse(GameOPResultCode result)
        {
            Result = result;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.CancelStartMatchmaking;
            }
        }


    }
}
