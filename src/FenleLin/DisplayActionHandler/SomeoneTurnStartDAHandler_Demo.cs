/*
 * Demo version of the turn start. The indexed character gets TurnStart and the current-player
 * marker, while all others get TurnEnd. The turn-start performance then plays, and the action
 * finishes after 0.1 seconds. Unlike SomeoneTurnStartDAHandler, it sets no HP bar layer, step
 * numbers, acknowledgement, turn timer, input refresh or tutorial check.
 */
using UnityEngine;
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class SomeoneTurnStartDAHandler_Demo : ClientDAHandlerBase_Demo<SomeoneTurnStartDA>
    {

        protected override System.Collections.IEnumerator ExecuteDAInternal(SomeoneTurnStartDA cmd, ClientBattleControllerBase controller)
        {
            for (int i = 0; i < controller.playerBehaList.Count; ++i)
            {
                BattleCharacter character = controller.playerBehaList[i];
                if (cmd.playerIndex == i)
                {
                    character.TurnStart();
                    DisplayerHandler.Instance.SetCurrentPlayerDisplayer(character.headPos.transform);

                    PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
                }
                else
                {
                    character.TurnEnd();
                }
            }

            DisplayerHandler.Instance.PerformanceAll(controller.dataModel.getPlayer(cmd.playerIndex).characterCard.cardBaseExcel.ID, controller.playerBehaList[cmd.playerIndex], CharacterEvent.TurnStart);

            yield return new WaitForSeconds(0.1f);
            FinishHandler(cmd);
        }
    }
}
