/*
 * Refreshes the hand UI, plays GetFromSquare at the character's head and waits 0.2 seconds. It
 * then runs the nested display actions.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using UnityEngine;
using Dorvimex.Core.Libraries;

namespace FenleLin.DisplayActionHandler
{
    public class GainOneCardDAHandler : ClientDAHandlerBase<GainOneCardDA>
    {
        protected override IEnumerator ExecuteDAInternal(GainOneCardDA cmd, ClientBattleControllerBase controller)
        {
            controller.RefreshInputs(EUIType.Hands);
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            BattleCharacter character = controller.GetCharacter(player.playerIndex);
            DisplayerHandler.Instance.SetEffect(TriggerEvent.GetFromSquare, character.headPos.transform.position, null, null);

            yield return new WaitForSeconds(.2f);

            // Completion is tied to the sub-actions' callback, so this action ends only after
            // ExecuteAllSubDA calls back.
            ExecuteAllSubDA(() => { FinishHandler(currentAction); });
        }
    }
}
