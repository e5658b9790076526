/*
 * Logs at error level and waits one second. It then calls MakeControllerFetchNextPIA on the replay
 * input panel and finishes the action.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Core.Libraries;

namespace FenleLin.DisplayActionHandler
{
    public class PreGameOverDAHandler_Replay : ClientDAHandlerBase_Replay<PreGameOverDA>
    {
        protected override IEnumerator ExecuteDAInternal(PreGameOverDA cmd, ClientBattleControllerBase controller)
        {
            DorvimexLogger.LogError("PreGameOver!!");
            yield return new WaitForSeconds(1f);

            OverlapUIManager.Instance.GetPanel<ReplayInputPanel>(EUIPanelType.Panel).MakeControllerFetchNextPIA();
            FinishHandler(cmd);
        }
    }
}
