/*
 * Abstract base with no members of its own; the _Replay handlers derive from it.
 */
namespace FenleLin.DisplayActionHandler
{
    public abstract class ClientDAHandlerBase_Replay<T> : ClientDAHandlerBase<T> where T : DisplayActionBase
    {
    }
}
