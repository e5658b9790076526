/*
 * Clears every NPC in the card's area around the target slot. useThisCard calls OnNPCClear on each
 * NPC not flagged hasRemoved and collects the returned display actions. PreExecuteAtModel simply
 * sets slotNPC to null for every occupied slot in the same area on a BattleModel.
 */
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class ClearAllCard : AbstractRichCardBase
    {
        public ClearAllCard() : base()
        {
            
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);
            
            MapGridSlot targetSlot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);

            DistanceStruct area = this.GetArea();

            List<MapGridSlot> slotsNeedToInflictDamage = MapDistanceComputer.GetAllowPosition(controller.dataModel.mapData, targetSlot.GetCoordinate, EDirection.Middle, area);
            foreach (MapGridSlot mgs in slotsNeedToInflictDamage)
	        {
		        // NPCs flagged hasRemoved are skipped, and a null result from OnNPCClear adds
		        // nothing.
		        if (mgs.slotNPC != null && mgs.slotNPC.hasRemoved != true)
                {
                    List<DisplayActionBase> dabs = mgs.slotNPC.OnNPCClear(mgs, controller.dataModel);
                    if (dabs != null)
                    {
                        dabsToReturn.AddRange(dabs);
                    }
                }                
	        }

            return dabsToReturn; 
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            MapGridSlot targetSlot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
            DistanceStruct area = this.GetArea();
            List<MapGridSlot> slotsNeedToInflictDamage = MapDistanceComputer.GetAllowPosition(battleModel.mapData, targetSlot.GetCoordinate, EDirection.Middle, area);
            foreach (MapGridSlot mgs in slotsNeedToInflictDamage)
	        {
		        // Here no hasRemoved check is made and no NPC callback runs; the slot is only
		        // emptied.
		        if (mgs.slotNPC != null)
                {
                    mgs.slotNPC = null;
                }
	        }
        }
    }
}
