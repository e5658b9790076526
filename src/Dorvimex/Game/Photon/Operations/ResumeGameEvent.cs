/*
 * Event that carries one room id under tag 10 and is identified by the PlayerResumeGame code.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ResumeGameEvent : EventBase
    {
        [ProtoMember(10)]
        public int roomId;

        /// <summary>
        /// Private constructor reserved for the serializer.
        /// </summary>
        private ResumeGameEvent()
        {
        }

        public ResumeGameEvent(int roomId)
        {
            this.roomId = roomId;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.PlayerResumeGame;
            }
        }
    }
}
