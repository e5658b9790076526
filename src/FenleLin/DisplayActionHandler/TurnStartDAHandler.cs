/*
 * Finishes the action immediately, before its single yield, and shows nothing.
 */
namespace FenleLin.DisplayActionHandler
{
    public class TurnStartDAHandler : ClientDAHandlerBase<TurnStartDA>
    {
        protected override System.Collections.IEnumerator ExecuteDAInternal(TurnStartDA cmd, ClientBattleControllerBase controller)
        {
            FinishHandler(cmd);
            yield return null;
        }
    }
}
