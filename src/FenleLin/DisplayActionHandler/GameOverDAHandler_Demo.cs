/*
 * Announces the winner race and the end of the game, holds for five seconds, then calls
 * controller.GameOver. Unlike most handlers here, it never calls FinishHandler.
 */
using UnityEngine;
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class GameOverDAHandler_Demo : ClientDAHandlerBase_Demo<GameOverDA>
    {
        protected override IEnumerator ExecuteDAInternal(GameOverDA action, ClientBattleControllerBase controller)
        {
            DisplayerHandler.Instance.SetWinner(controller, action.winnerRace);
            DisplayerHandler.Instance.OnGameFinish();
            yield return new WaitForSeconds(5f);
            controller.GameOver(action);
        }
    }
}
