/*
 * Spawns the named walking animation at the caster's grid slot, facing the caster's direction. It
 * then runs the nested display actions one after another. In their completion callback it finishes
 * the action first and then destroys the animation by the same name.
 */
using System.Collections;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class WuMhiActiveSkillDAHandler : ClientDAHandlerBase<WuMhiActiveSkillDA>
    {
        protected override IEnumerator ExecuteDAInternal(WuMhiActiveSkillDA cmd, ClientBattleControllerBase controller)
        {
            yield return null;
            PlayerBase caster = controller.dataModel.getPlayer(cmd.casterIndex);

            GameObject lion = DisplayerHandler.Instance.CreateWalkingAnimation(cmd.animationName);
            lion.transform.position = BattleDisplayUtilities.getPositionByGridSlot(caster.currentSlot.x, caster.currentSlot.y);
            lion.GetComponent<SpineCaster>().SetRotation(caster.currentDirection);

            SequentiallyExecuteAllSubDA(() =>
            {
                FinishHandler(currentAction);
                DisplayerHandler.Instance.DestroyWalkingAnimation(cmd.animationName);
            });
        }
    }
}
