/*
 * After a card is lost, waits one step, refreshes the hand UI and plays LostCardEffect at the
 * character's head. It finishes 0.2 seconds later without waiting for the animation.
 */
using System.Collections;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class LostCardDAHandler : ClientDAHandlerBase<LoseCardDA>
    {
        protected override IEnumerator ExecuteDAInternal(LoseCardDA cmd, ClientBattleControllerBase controller)
        {
            yield return null;
            controller.RefreshInputs(EUIType.Hands);
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            BattleCharacter character = controller.GetCharacter(player.playerIndex);
            DisplayerHandler.Instance.ShowAnimOnCharacterHead("LostCardEffect", character.headPos.transform.position);
            yield return new WaitForSeconds(.2f);
            FinishHandler(cmd);
        }
    }
}
