/*
 * Plays the caster's ultimate performance, keyed by the character card's ID and the UsingSkill
 * event name. It then refreshes the skill UI, waits one frame and reports the action finished.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using UnityEngine;
using FenleLin;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace FenleLin.DisplayActionHandler
{
    public class UseActiveSkillDAHandler:ClientDAHandlerBase<UseActiveSkillDA>
    {
        public UseActiveSkillDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(UseActiveSkillDA cmd, ClientBattleControllerBase controller)
        {
            BattleCharacter caster = controller.GetCharacter(cmd.playerIndex);

            DisplayerHandler.Instance.PerformanceUltimate(caster.playerBaseData.characterCard.cardBaseExcel.ID, caster, CharacterEvent.UsingSkill.ToString());
            controller.RefreshInputs(EUIType.Skill);
            yield return null;
            FinishHandler(cmd);
        }



    }
}
