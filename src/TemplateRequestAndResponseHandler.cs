/*
 * Base for the client's request handlers. Constructing a subclass stores the optional callback and
 * registers the instance with the ConnectionController under its Code, so creating a handler is
 * what wires it to its response. The caller then calls Send. When a response arrives, the sealed
 * Handle casts it to T, runs the callback, then runs the subclass's typed Handle.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// 自行定義的 Request & Response 的Handler 模板
/// </summary>
public abstract class TemplateRequestAndResponseHandler<T> : BaseResponseHandler where T : ResponseBase
{
    protected ConnectionController connectionController;
    public abstract PhotonOperationCode Code { get; }
    public Action<T> callback;

    public TemplateRequestAndResponseHandler(Action<T> callback)
    {
        this.callback = callback;
        connectionController = ConnectionController.Instance;
        // Code is read here during base construction, before the subclass constructor body runs.
        // Overrides must therefore return a value that does not depend on subclass fields.
        connectionController.RegisterHandler<TemplateRequestAndResponseHandler<T>, T>(Code, this);
    }

    public abstract override void Send();

    public sealed override void Handle(ResponseBase response)
    {
        var result = (T)response;
        // The callback runs before the typed Handle and whatever the result code is. It sees the
        // response before local data is updated, and it also sees failures.
        callback?.Invoke(result);
        Handle(result);
    }
    public abstract void Handle(T response);

    public override void ErrorHandle(GameOPResultCode errorCode)
    {
        DorvimexLogger.Log(errorCode);
    }
}
