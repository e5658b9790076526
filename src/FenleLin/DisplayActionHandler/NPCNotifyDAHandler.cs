/*
 * Passes the notify command to the controller, waits one frame and finishes.
 */
using UnityEngine;
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class NPCNotifyDAHandler : ClientDAHandlerBase<NPCNotifyDA>
    {
        protected override IEnumerator ExecuteDAInternal(NPCNotifyDA cmd, ClientBattleControllerBase controller)
        {
            controller.NotifyNPC(cmd);
            yield return null;
            FinishHandler(cmd);
        }
    }
}
