/*
 * Creates the building at the command's slot and plays the PutNPC effect there. It finishes after
 * a fixed 0.2-second wait rather than when the effect ends.
 */
using System.Collections;
using FenleLin;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class CreateBuildingAtPosDAHandler : ClientDAHandlerBase<CreateBuildingAtPosDA>
    {
        protected override IEnumerator ExecuteDAInternal(CreateBuildingAtPosDA cmd, ClientBattleControllerBase controller)
        {
            controller.createBuilding(cmd.slotCoord.x, cmd.slotCoord.y, cmd.realBuilding);

            DisplayerHandler.Instance.SetEffect(Dorvimex.Game.Utilities.TriggerEvent.PutNPC,
                new Vector2(cmd.slotCoord.x, cmd.slotCoord.y), null, null);
            yield return new WaitForSeconds(.2f);

            FinishHandler(cmd);
        }
    }
}
