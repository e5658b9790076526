/*
 * Base for event messages; each concrete event must report a byte code alongside the protobuf
 * fields it inherits.
 */
namespace Dorvimex.Core.Photon.Operations
{
    using ProtoBuf;

    [ProtoContract]
    public abstract class EventBase : OperationBase
    {
        public abstract byte Code
        {
            get;
        }
    }
}
