/*
 * Refreshes the skill part of the input UI and reports the action finished in the same frame,
 * before the coroutine's single yield.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using UnityEngine;
using FenleLin;
using System.Collections;
using System.Collections.Generic;

namespace FenleLin.DisplayActionHandler
{
    public class ModifySkillCdDAHandler : ClientDAHandlerBase<ModifySkillCdDA>
    {
        public ModifySkillCdDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(ModifySkillCdDA cmd, ClientBattleControllerBase controller)
        {
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            BattleCharacter character = controller.GetCharacter(player.playerIndex);

            controller.RefreshInputs(EUIType.Skill);
            FinishHandler(cmd);
            yield return null;
        }
    }
}
