/*
 * Logs the game over at error level and waits one second. It then opens the replay game-over popup
 * and finishes the action.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Core.Libraries;

namespace FenleLin.DisplayActionHandler
{
    public class GameOverDAHandler_Replay : ClientDAHandlerBase_Replay<GameOverDA>
    {
        protected override IEnumerator ExecuteDAInternal(GameOverDA cmd, ClientBattleControllerBase controller)
        {
            DorvimexLogger.LogError("GameOver!!");
            yield return new WaitForSeconds(1f);
            OverlapUIManager.Instance.Popup<ReplayGameoverPopup>();
            FinishHandler(cmd);
        }
    }
}
