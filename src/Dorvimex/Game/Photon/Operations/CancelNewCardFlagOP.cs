/*
 * Defines the request and response messages for operation code 17, serialized with protobuf-net:
 * the client sends a list of integer IDs and the server returns a GameOPResultCode with a list of
 * IDs.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class CancelNewCardFlagRequest : RequestBase
    {
        [ProtoMember(10)]
        public List<int> missionIDList;

        /// <summary>
        /// Private, so callers must supply the list, while protobuf-net can still create an empty
        /// instance through it when decoding.
        /// </summary>
        private CancelNewCardFlagRequest() { }

        public CancelNewCardFlagRequest(List<int> indexList) => missionIDList = indexList;

        public override byte Code { get { return 17; } }
    }

    [ProtoContract]
    public class CancelNewCardFlagResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public List<int> missionIDList;

        private CancelNewCardFlagResponse() { }

        public CancelNewCardFlagResponse(GameOPResultCode result, List<int> missionIndexList)
        {
            this.Result = result;
            this.missionIDList = missionIndexList;
        }

        public override byte Code { get { return 17; } }
    }
}
