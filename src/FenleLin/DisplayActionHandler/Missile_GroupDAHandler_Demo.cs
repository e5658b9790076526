/*
 * Waits one frame, then starts the missile effect at the command's grid position with
 * OnAnimationTrigger as its callback, and plays the drop-down effect. The coroutine ends there;
 * the sub-actions run and the action finishes only when that callback is invoked.
 */
using System.Collections;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class Missile_GroupDAHandler_Demo : ClientDAHandlerBase_Demo<Missile_GroupDA>
    {

        protected override IEnumerator ExecuteDAInternal(Missile_GroupDA cmd, ClientBattleControllerBase controller)
        {
            yield return null;

            DisplayerHandler.Instance.SetEffect(cmd.missileName, new UnityEngine.Vector2(cmd.x, cmd.y), OnAnimationTrigger);
            DisplayerHandler.Instance.SetEffect(TriggerEvent.DropDown);

        }

        private void OnAnimationTrigger(int index)
        {
            ExecuteAllSubDA(() =>
            {
                FinishHandler(currentAction);
            });
        }
    }
}
