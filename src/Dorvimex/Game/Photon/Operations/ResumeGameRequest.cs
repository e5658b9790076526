/*
 * Request for the ResumeGame operation that carries the room id under tag 10, using the same code
 * as ResumeGameResponse.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ResumeGameRequest : RequestBase
    {
        [ProtoMember(10)]
        public int RoomID;

        private ResumeGameRequest()
        {
        }

        /// <summary>
        /// Stores the room id as given, with no range check.
        /// </summary>
        public ResumeGameRequest(int RoomID)
        {
            this.RoomID = RoomID;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.ResumeGame;
            }
        }
    }
}
