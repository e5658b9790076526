/*
 * Detonates bombs already on the map. Each slot in the card's area around the target that holds a
 * BasicBomb or BombSuper NPC not flagged hasRemoved is exploded through BombExplore. useThisCard
 * collects the resulting display actions. PreExecuteAtModel gathers them the same way and then
 * runs each one on a BattleModel with ExcuteOutside. Only useThisCard sets the bomb's damage
 * source to BlowUp before exploding it.
 */
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class BlowUpCard : AbstractRichCardBase
    {
        public BlowUpCard() : base()
        {
            
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);
            
            MapGridSlot targetSlot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);

            DistanceStruct area = this.GetArea();

            // The area is taken with EDirection.Middle from the target slot's coordinate, matching
            // PreExecuteAtModel.
            List<MapGridSlot> slotsNeedToInflictDamage = MapDistanceComputer.GetAllowPosition(controller.dataModel.mapData, targetSlot.GetCoordinate, EDirection.Middle, area);
            foreach (MapGridSlot mgs in slotsNeedToInflictDamage)
	        {
		        if (mgs.slotNPC != null)
                {
                    // Both NPC types are cast to BasicBombNPC below, so a BombSuper NPC must be a
                    // BasicBombNPC or the cast throws.
                    if (mgs.slotNPC.GetNPCType() == ENPCType.BasicBomb || mgs.slotNPC.GetNPCType() == ENPCType.BombSuper)
                    {
                        // Bombs already flagged hasRemoved are skipped.
                        if (mgs.slotNPC.hasRemoved == false)
                        {
                            ((BasicBombNPC)mgs.slotNPC).damageData.damageSource = EDamageSourceType.BlowUp;
                            // The damage source set just above is written into the bomb's own
                            // DamageData before BombExplore reads it, and it stays changed on that
                            // NPC object.
                            List<DisplayActionBase> dabs = ((BasicBombNPC)mgs.slotNPC).BombExplore(mgs, controller.dataModel, input.casterIndex, true);
                            // A null result from BombExplore adds nothing.
                            if (dabs != null)
                            {
                                dabsToReturn.AddRange(dabs);
                            }
                        }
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
            // Actions from all bombs are collected first and executed only after the scan, so the
            // model is not changed while the area is still being walked.
            List<DisplayActionBase> dabs = new List<DisplayActionBase>();
            foreach (MapGridSlot mgs in slotsNeedToInflictDamage)
	        {
		        if (mgs.slotNPC != null)
                {
                    if (mgs.slotNPC.GetNPCType() == ENPCType.BasicBomb || mgs.slotNPC.GetNPCType() == ENPCType.BombSuper)
                    {
                        if (mgs.slotNPC.hasRemoved == false)
                        {
                            List<DisplayActionBase> temp = ((BasicBombNPC)mgs.slotNPC).BombExplore(mgs, battleModel, usecardInput.casterIndex, true);
                            if (temp != null)
                            {
                                dabs.AddRange(temp);
                            }
                        }
                    }
                }                
	        }

            for (int i = 0; i < dabs.Count; i++)
            {
                dabs[i].ExcuteOutside(battleModel);
            }
        }
    }
}
