/*
 * Starts a player's turn on the display. The indexed character gets TurnStart, the current-player
 * marker and the HP bar layer, plus step numbers outside demo connections; every other character
 * gets TurnEnd. It then sends an acknowledgement when syncing and plays the turn-start performance
 * for the player's card. It waits 0.1 seconds and finishes.
 */
using UnityEngine;
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class SomeoneTurnStartDAHandler : ClientDAHandlerBase<SomeoneTurnStartDA>
    {
        protected override System.Collections.IEnumerator ExecuteDAInternal(SomeoneTurnStartDA cmd, ClientBattleControllerBase controller)
        {
            // The loop position i is compared to the player index, so this relies on
            // playerBehaList being in player index order.
            for (int i = 0; i < controller.playerBehaList.Count; ++i)
            {
                BattleCharacter character = controller.playerBehaList[i];
                if (cmd.playerIndex == i)
                {
                    character.TurnStart();

                    DisplayerHandler.Instance.SetCurrentPlayerDisplayer(character.headPos.transform);
                    DisplayerHandler.Instance.SetPlayerHPBarLayer(cmd.playerIndex);
                    PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
                    
                    // 建立骰子數字
                    if(controller.GetConnectionType() != Dorvimex.Game.Utilities.EBattleConnectionType.Demo)
                        controller.CreateStepNumbers(character);
                }
                else
                {
                    character.TurnEnd();
                }

            }
            if (controller.IS_SYNCING)
            {
                controller.SendAck();
            }

            DisplayerHandler.Instance.PerformanceAll(controller.dataModel.getPlayer(cmd.playerIndex).characterCard.cardBaseExcel.ID, controller.playerBehaList[cmd.playerIndex] , CharacterEvent.TurnStart);

            yield return new UnityEngine.WaitForSeconds(0.1f);
            FinishHandler(cmd);

            // These calls still run after FinishHandler: they restart the turn timer, refresh the
            // start-turn and hand inputs, and recheck the tutorial.
            controller.RefreshTurnTime(controller.GetActionTime());
            controller.ResumeCountDown();
            controller.RefreshInputs(EUIType.StartTurn | EUIType.Hands);

            TutorialRuntimeManager.StaticRecheckTutorial();
        }
    }
}
