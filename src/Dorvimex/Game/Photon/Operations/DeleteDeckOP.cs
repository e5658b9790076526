/*
 * Declares the protobuf-net request and response for operation code 35: the request carries only a
 * deck key, and the response carries only a GameOPResultCode.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class DeleteDeckRequest : RequestBase
    {
        [ProtoMember(10)]
        public int deckKey;

        private DeleteDeckRequest() { }

        public DeleteDeckRequest(int deckKey) => this.deckKey = deckKey;

        public override byte Code { get { return 35; } }
    }

    [ProtoContract]
    public class DeleteDeckResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        private DeleteDeckResponse() { }

        /// <summary>
        /// The response carries no deck data, so the client learns the outcome from Result alone.
        /// </summary>
        public DeleteDeckResponse(GameOPResultCode result) => this.Result = result;

        public override byte Code { get { return 35; } }
    }
}
