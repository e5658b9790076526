/*
 * Clears the dice-step marker's buff queue when the character has a marker, then refreshes the
 * info UI and finishes. The marker object itself stays in place.
 */
using System.Collections;
using FenleLin;

namespace FenleLin.DisplayActionHandler
{
    public class RemoveDiceBuffDAHandler : ClientDAHandlerBase<RemoveDiceBuffDA>
    {
        protected override IEnumerator ExecuteDAInternal(RemoveDiceBuffDA cmd, ClientBattleControllerBase controller)
        {
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            BattleCharacter character = controller.GetCharacter(player.playerIndex);
            if (character.diceStep != null)
                character.diceStep.ClearBuffQueue();

            controller.RefreshInputs(EUIType.Info);
            FinishHandler(cmd);

            yield return null;
        }
    }
}
