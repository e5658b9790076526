/*
 * Removes a building through the controller and finishes only when the controller calls back.
 * Meanwhile an NPCLeave effect plays at the building's coordinates.
 */
using System.Collections;
using FenleLin;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class BuildingRemoveDAHandler : ClientDAHandlerBase<BuildingRemoveDA>
    {
        /// <summary>
        /// Kept in a field because OnFinishRemove takes no arguments and still has to finish this
        /// command.
        /// </summary>
        private BuildingRemoveDA cmd;
        protected override IEnumerator ExecuteDAInternal(BuildingRemoveDA cmd, ClientBattleControllerBase controller)
        {
            this.cmd = cmd;
            this.controller = controller;
            controller.RemoveBuilding(cmd, OnFinishRemove);
            DisplayerHandler.Instance.SetEffect(Dorvimex.Game.Utilities.TriggerEvent.NPCLeave,
                new Vector2(cmd.x, cmd.y), null, null);

            yield return null;
        }

        private void OnFinishRemove()
        {
            FinishHandler(cmd);
        }
    }
}
