/*
 * Creates an NPC at the command's slot, plays the put effect there, and finishes after a 0.2
 * second pause.
 */
using UnityEngine;
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class CreateNPCAtPosDAHandler : ClientDAHandlerBase<CreateNPCAtPosDA>
    {
        protected override IEnumerator ExecuteDAInternal(CreateNPCAtPosDA cmd, ClientBattleControllerBase controller)
        {
            controller.createNPC(cmd.slotCoord.x, cmd.slotCoord.y, cmd.realNPC);

            // The effect position is passed as the slot's grid coordinates packed into a Vector2.
            DisplayerHandler.Instance.SetEffect(Dorvimex.Game.Utilities.TriggerEvent.PutNPC, new UnityEngine.Vector2(cmd.slotCoord.x, cmd.slotCoord.y));

            yield return new WaitForSeconds(0.2F);
            FinishHandler(cmd);
        }
    }
}
