/*
 * Checks that both the controlling and the target characters exist, then waits one fixed update.
 * It puts the controller into direction-selection mode for those two players with the command's
 * direction, and finishes.
 */
namespace FenleLin.DisplayActionHandler
{
    public class SelectDirectionDAHandler : ClientDAHandlerBase<SelectDirectionDA>
    {
        protected override System.Collections.IEnumerator ExecuteDAInternal(SelectDirectionDA cmd, ClientBattleControllerBase controller)
        {
            // displaying the direction arrow.
            BattleCharacter controllerChar = controller.GetCharacter(cmd.controllerPlayerIndex);
            if (controllerChar == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }

            BattleCharacter moveChar = controller.GetCharacter(cmd.targetPlayerIndex);
            if (moveChar == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }

            yield return new UnityEngine.WaitForFixedUpdate();

            // Both indices also index runtimeModel.players directly, so they must be valid
            // positions in that list as well as known characters.
            controller.SetToAcceptDirectionMode(controller.runtimeModel.players[cmd.controllerPlayerIndex], controller.runtimeModel.players[cmd.targetPlayerIndex], cmd.direction);
            FinishHandler(cmd);
        }
    }
}
