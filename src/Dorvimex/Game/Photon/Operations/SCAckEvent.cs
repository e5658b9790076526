/*
 * Event with no payload, identified by the ScMessage code. It has only a private constructor, so
 * only the class itself or a reflection-based serializer can create it.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SCAckEvent : EventBase
    {
        private SCAckEvent()
        {
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.ScMessage;
            }
        }


    }
}
