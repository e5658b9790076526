/*
 * Shows a teleport. An effect plays at the old position, then a one-second pause, then an effect
 * at the destination. After that, the character is turned and placed on the target tile.
 */
using System.Collections;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class TeleportToPosDAHandler : ClientDAHandlerBase<TeleportToPosDA>
    {
        protected override IEnumerator ExecuteDAInternal(TeleportToPosDA cmd, ClientBattleControllerBase controller)
        {
            var pb = controller.dataModel.getPlayer(cmd.playerIndex);
            DisplayerHandler.Instance.SetEffect(TriggerEvent.Teleport,
                new Vector2(cmd.nowX, cmd.nowY), null, null);

            yield return new WaitForSeconds(1f);

            var moveChar = controller.GetCharacter(cmd.playerIndex);
            DisplayerHandler.Instance.SetEffect(TriggerEvent.Teleport,
               new Vector2(cmd.x, cmd.y), null, null);

            // The destination effect has already started when a missing character throws. The
            // exception ends the coroutine without calling FinishHandler.
            if (moveChar == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }

            moveChar.SetRotation(cmd.eDirection);
            moveChar.SetToFenleLinPosition(cmd.x, cmd.y);

            // Step numbers are created only for the current player's character, and only when the
            // command asks for them.
            if (cmd.shouldShowDest && cmd.playerIndex == controller.runtimeModel.getCurrentPlayer().playerIndex)
            {
                controller.CreateStepNumbers(moveChar);
            }

            FinishHandler(cmd);
        }
    }
}
