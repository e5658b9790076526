/*
 * Request with no payload for the CancelStartMatchmaking operation; it serializes to no members
 * and is identified by its code alone.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class CancelMatchmakingRequest : RequestBase
    {
        private CancelMatchmakingRequest()
        {

        }

        public CancelMatchmakingRequest(int dummy)
        {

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
