/*
 * Looks up the player for the action's index, waits one frame and reports finished. It shows
 * nothing on screen.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using UnityEngine;
using FenleLin;
using System.Collections;
using System.Collections.Generic;

namespace FenleLin.DisplayActionHandler
{
    public class ModifyStepDAHandler : ClientDAHandlerBase<ModifyStepDA>
    {
        public ModifyStepDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(ModifyStepDA cmd, ClientBattleControllerBase controller)
        {
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            yield return null;
            FinishHandler(cmd);
        }
    }
}
