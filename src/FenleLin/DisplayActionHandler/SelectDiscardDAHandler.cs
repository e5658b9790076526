/*
 * Waits one step, refreshes the hand UI and plays LostCardEffect at the caster's head. It then
 * puts the controller into discard-selection mode with the caster passed as both players. It
 * finishes after 0.2 seconds without waiting on any selection.
 */
using System.Collections;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class SelectDiscardDAHandler : ClientDAHandlerBase<SelectDiscardDA>
    {
        protected override IEnumerator ExecuteDAInternal(SelectDiscardDA cmd, ClientBattleControllerBase controller)
        {
            yield return null;
            controller.RefreshInputs(EUIType.Hands);
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.casterIndex);
            BattleCharacter character = controller.GetCharacter(player.playerIndex);

            DisplayerHandler.Instance.ShowAnimOnCharacterHead("LostCardEffect", character.headPos.transform.position);
            controller.SetToAcceptDiscardMode(player, player, cmd);

            yield return new WaitForSeconds(.2f);
            FinishHandler(cmd);
        }
    }
}
