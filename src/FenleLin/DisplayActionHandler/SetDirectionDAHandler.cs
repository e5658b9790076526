/*
 * Turns a character to the commanded direction. For skill-driven turns it also plays the
 * turn-round effect at the player's current slot. If that player is the runtime model's current
 * player, it also rebuilds the step numbers. The action finishes after one frame.
 */
using Dorvimex.Game.Utilities;

namespace FenleLin.DisplayActionHandler
{
    public class SetDirectionDAHandler : ClientDAHandlerBase<SetDirectionDA>
    {
        protected override System.Collections.IEnumerator ExecuteDAInternal(SetDirectionDA cmd, ClientBattleControllerBase controller)
        {
            BattleCharacter moveChar = controller.GetCharacter(cmd.playerIndex);
            if (moveChar == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }

            moveChar.SetRotation(cmd.direction);

            // The slot used for the effect comes from dataModel, while the current-player check
            // below uses runtimeModel.
            PlayerBase player = controller.dataModel.getPlayer(cmd.playerIndex);
            if (cmd.isSkill)
            {
                DisplayerHandler.Instance.SetEffect(TriggerEvent.TurnRound, new UnityEngine.Vector2(player.currentSlot.x, player.currentSlot.y));
                if (cmd.playerIndex == controller.runtimeModel.getCurrentPlayer().playerIndex) //如果是自己的回合
                {
                    // 建立骰子數字
                    controller.CreateStepNumbers(moveChar);
                }
            }

            yield return null;
            FinishHandler(cmd);
        }

    }
}
