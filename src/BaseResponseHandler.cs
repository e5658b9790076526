/*
 * Contract for request handlers: send the request, handle its response, and handle an error result
 * code.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

public abstract class BaseResponseHandler
{
    public abstract void Send();

    public abstract void Handle(ResponseBase response);

    public abstract void ErrorHandle(GameOPResultCode errorCode);
}
