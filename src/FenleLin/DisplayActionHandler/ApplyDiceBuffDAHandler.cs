/*
 * Displays the dice-step marker for a dice buff on the player's character. The marker shows the
 * dice value and how many queued turns in a row share it. When SHOW_POSSESS_DICESTEP is off, the
 * handler finishes at once.
 */
using System.Collections;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class ApplyDiceBuffDAHandler : ClientDAHandlerBase<ApplyDiceBuffDA>
    {
        protected override IEnumerator ExecuteDAInternal(ApplyDiceBuffDA cmd, ClientBattleControllerBase controller)
        {
            yield return null;
            controller.RefreshInputs(EUIType.Info);
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            if (GameDefinitions.Instance.SHOW_POSSESS_DICESTEP)
            {
                //build poss mobj
                BattleCharacter character = controller.GetCharacter(player.playerIndex);
                string pathName = string.Format("DiceStep");

                // Counts the run of equal dice values at the front of the queue. Element 0 counts
                // as the first turn, and comparison starts at index 1 and stops at the first
                // mismatch. Example: queue values 4, 4, 4, 2 with diceBuffs[0] value 4 give 2,
                // then 3, then stop, so diceBuffTurn is 3.
                var diceBuffTurn = 1;
                for (int i = 1; i < player.diceBuffQueue.Count; i++)
                {
                    if (cmd.diceBuffs[0].diceValue == player.diceBuffQueue.ToArray()[i].diceValue) diceBuffTurn++;
                    else break;
                }
                var mygameAction = new System.Action(() =>
                {
                    if (character.diceStep != null)
                    {
                        character.diceStep.SetTurnNumberDirection((character as SpineBattleCharacter).spineBillboard.isFlip);
                        character.diceStep.SetCountNumSprite(cmd.diceBuffs[0].diceValue);
                        character.diceStep.SetTurnCountSprite(diceBuffTurn);
                    }
                    else
                    {
                        DorvimexLogger.LogError("add buff error");
                    }
                    FinishHandler(currentAction);
                });

                // An existing marker is updated directly. Otherwise ShowPossessNoAnimObj creates
                // it under id 99, and the update runs as that call's callback.
                if (character.diceStep != null)
                {
                    mygameAction();
                }
                else
                {
                    DisplayerHandler.Instance.ShowPossessNoAnimObj(pathName, character, 99, null, mygameAction);
                }
            }
            else
            {
                FinishHandler(cmd);
            }
        }
    }
}
