/*
 * Teleports the caster to the chosen slot and faces it from that slot toward the next slot along
 * the caster's clock direction. useThisCard emits a TeleportToPosDA carrying that slot and facing.
 * PreExecuteAtModel writes currentSlot and currentDirection on the model directly.
 */
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class DesignatedTeleportCard : AbstractRichCardBase
    {
        public DesignatedTeleportCard() : base()
        {
            
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);

            PlayerBase p = controller.dataModel.getPlayer(input.casterIndex);
            MapGridSlot targetSlot = controller.dataModel.mapData.getSlot(input.targetSlot);
            // The Middle default is always overwritten just below.
            EDirection targetDirection = EDirection.Middle;

            // The facing is derived, not chosen: GetNextSlot finds the neighbour in the caster's
            // clock direction, and GetNeighborDirection turns that slot pair into an EDirection.
            MapGridSlot nextSlot = controller.dataModel.mapData.GetNextSlot(targetSlot, p.currentClockDirection);
            targetDirection = controller.dataModel.mapData.GetNeighborDirection(targetSlot, nextSlot);
            
            TeleportToPosDA teleportDA = new TeleportToPosDA(input.casterIndex, targetSlot.x, targetSlot.y, targetDirection, true, true);
            dabsToReturn.Add(teleportDA);
            return dabsToReturn;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            List<MapGridSlot> playerCurrentSlots = new List<MapGridSlot>();
            PlayerBase p = battleModel.getPlayer(usecardInput.casterIndex);
            MapGridSlot targetSlot = battleModel.mapData.getSlot(usecardInput.targetSlot);
            // Uses the same facing derivation as useThisCard, so the model ends with the same slot
            // and direction the teleport action carries.
            MapGridSlot nextSlot = battleModel.mapData.GetNextSlot(targetSlot, p.currentClockDirection);
            EDirection targetDirection = battleModel.mapData.GetNeighborDirection(targetSlot, nextSlot);
            p.currentSlot = targetSlot;
            p.currentDirection = targetDirection;
        }
    }
}
