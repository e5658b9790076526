/*
 * Plays a performance effect for the caster in one of three ways. Wonder effects go to an explicit
 * 3D position and AbovePlayer effects go to the character's head; both finish in the effect's
 * callback. Any other type performs either on the character or on the listed slots, and finishes
 * at once.
 */
using System.Collections;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class PerformanceDAHandler : ClientDAHandlerBase<PerformanceDA>
    {
        protected override IEnumerator ExecuteDAInternal(PerformanceDA cmd, ClientBattleControllerBase controller)
        {
            PlayerBase player = controller.dataModel.getPlayer(cmd.casterIndex);
            BattleCharacter battleCharacter = controller.GetCharacter(cmd.casterIndex);

            if (cmd.performanceType == EPerformanceType.Wonder)
            {
                Vector3 positionVector = new Vector3(cmd.pos_x, cmd.pos_y, cmd.pos_z);
                DisplayerHandler.Instance.SetEffect(cmd.effectName, positionVector, null,
                    () =>
                    {
                        FinishHandler(cmd);
                    });
            }
            else if(cmd.performanceType == EPerformanceType.AbovePlayer)
            {
                DisplayerHandler.Instance.SetEffect(cmd.effectName, battleCharacter.headPos.position, null, () =>
                {
                    FinishHandler(cmd);
                });
            }
            else
            {
                // An empty slots list makes the effect run on the character through
                // PerformanceAll, using the character card's id and the command's trigger.
                if (cmd.slots.Count == 0)
                {
                    DisplayerHandler.Instance.PerformanceAll(player.characterCard.cardId, battleCharacter, cmd.trigger, cmd.effectName);
                }
                else
                {
                    DisplayerHandler.Instance.SetEffect(cmd.effectName, cmd.slots);
                }
                FinishHandler(cmd);
            }
            yield return null;
        }
    }
}
