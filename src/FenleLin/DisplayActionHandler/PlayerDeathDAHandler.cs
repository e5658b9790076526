/*
 * Looks up the player and character for the action's index, waits one frame and reports finished.
 * This handler plays no death animation.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using UnityEngine;
using FenleLin;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace FenleLin.DisplayActionHandler
{
    public class PlayerDeathDAHandler : ClientDAHandlerBase<PlayerDeathDA>
    {

        public PlayerDeathDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(PlayerDeathDA cmd, ClientBattleControllerBase controller)
        {
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            BattleCharacter character = controller.GetCharacter(cmd.playerIndex);

            yield return null;
            FinishHandler(cmd);
        }
    }
}
