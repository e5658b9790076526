/*
 * During replay, waits one second, then refreshes the hand inputs and finishes.
 */
using UnityEngine;
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class PlayCardDAHandler_Replay : ClientDAHandlerBase_Replay<PlayCardDA>
    {
        protected override System.Collections.IEnumerator ExecuteDAInternal(PlayCardDA cmd, ClientBattleControllerBase controller)
        {
            yield return new WaitForSeconds(1f);
            controller.RefreshInputs(EUIType.Hands);
            FinishHandler(cmd);
        }
    }
}
