/*
 * Declares request and response bases that, like EventBase, add only an abstract byte code to
 * OperationBase.
 */
namespace Dorvimex.Core.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public abstract class RequestBase : OperationBase
    {
        public abstract byte Code
        {
            get;
        }
    }

    [ProtoBuf.ProtoContract]
    public abstract class ResponseBase : OperationBase
    {
        public abstract byte Code
        {
            get;
        }
    }

    [ProtoBuf.ProtoContract]
    public abstract class BoolResponseBase : ResponseBase
    {
        /// <summary>
        /// Defaults to false, so a response whose flag is never set reports failure.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public bool Succeed = false;
    }
}
