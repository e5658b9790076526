/*
 * Plays the command's trigger effect at (x, y) and finishes when the effect reports completion; a
 * NONE trigger finishes at once.
 */
using System.Collections;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class CreateSmokeDAHandler : ClientDAHandlerBase<CreateSmokeDA>
    {
        protected override IEnumerator ExecuteDAInternal(CreateSmokeDA cmd, ClientBattleControllerBase controller)
        {
            yield return null;
            if (cmd.triggerEvent != Dorvimex.Game.Utilities.TriggerEvent.NONE)
            {
                DisplayerHandler.Instance.SetEffect(cmd.triggerEvent, new Vector2(cmd.x, cmd.y), null, OnFinishCallback);
            }
            else
            {
                OnFinishCallback();
            }
        }

        /// <summary>
        /// Uses currentAction because the effect callback carries no command.
        /// </summary>
        private void OnFinishCallback()
        {
            FinishHandler(currentAction);
        }
    }
}
