/*
 * Asks the controller to remove the NPC and plays the leave effect at the NPC's grid position. The
 * action finishes only when the controller invokes OnFinishRemove.
 */
using UnityEngine;
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class NPCRemoveDAHandler : ClientDAHandlerBase<NPCRemoveDA>
    {
        /// <summary>
        /// Kept so that the argument-less removal callback can finish the same command.
        /// </summary>
        private NPCRemoveDA cmd;
        protected override IEnumerator ExecuteDAInternal(NPCRemoveDA cmd, ClientBattleControllerBase controller)
        {
            this.cmd = cmd;
            this.controller = controller;
            controller.RemoveNPC(cmd, OnFinishRemove);
            DisplayerHandler.Instance.SetEffect(Dorvimex.Game.Utilities.TriggerEvent.NPCLeave, new UnityEngine.Vector2(cmd.x, cmd.y));
            yield return null;
        }

        private void OnFinishRemove()
        {
            FinishHandler(cmd);
        }
    }
}
