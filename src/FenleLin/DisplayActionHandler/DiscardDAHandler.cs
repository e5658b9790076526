/*
 * After a discard, waits one coroutine step, refreshes the hand UI, closes the DiscardPanel popup
 * and finishes.
 */
using System.Collections;
using Dorvimex.Core.Libraries;
using FenleLin;

namespace FenleLin.DisplayActionHandler
{
    public class DiscardDAHandler : ClientDAHandlerBase<DiscardDA>
    {
        protected override IEnumerator ExecuteDAInternal(DiscardDA cmd, ClientBattleControllerBase controller)
        {
            yield	return null;
            controller.RefreshInputs(EUIType.Hands);
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.casterIndex);
            OverlapUIManager.Instance.ClosePopup<DiscardPanel>();
            FinishHandler(cmd);
        }
    }
}
