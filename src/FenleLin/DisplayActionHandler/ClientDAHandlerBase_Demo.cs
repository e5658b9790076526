/*
 * Abstract base with no members of its own; the _Demo handlers derive from it.
 */
namespace FenleLin.DisplayActionHandler
{
    public abstract class ClientDAHandlerBase_Demo<T> : ClientDAHandlerBase<T> where T : DisplayActionBase
    {
    }
}
