/*
 * Makes every basic or super bomb in the skill area around the target slot stronger and then sets
 * it off. Both methods walk the same list of area slots twice. The first pass raises each bomb's
 * stored damage by param1 percent; the second calls BombExplore on each bomb not yet flagged as
 * removed and collects the returned actions. UseActiveSkill returns those actions to the
 * controller, and PreExecuteAtModel runs them on the model through ExcuteOutside.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class Jintaro_ChCard : CharacterActiveSkillCardBase
    {
        public Jintaro_ChCard()
        {
        }

        /// <summary>
        /// Returns null when the skill is not usable. Otherwise it returns the base list plus the
        /// actions of every bomb detonated.
        /// </summary>
        public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
            if(!IsSkillUsable)
            {
                return null;
            }
            MapGridSlot slot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
            DistanceStruct area = this.GetArea();
            // The area is centred on the target slot facing EDirection.Middle, and this one slot
            // list drives both passes.
            List<MapGridSlot> allowSlots = MapDistanceComputer.GetAllowPosition(controller.dataModel.mapData, slot.GetCoordinate, EDirection.Middle, area);
            
            //连环爆炸
            for (int index = 0; index < allowSlots.Count; index++)
            {
                // In the first pass every bomb is boosted before any bomb is detonated. Each bomb
                // in the area already carries the raised damage when the second pass sets it off.
                MapGridSlot slot2 = allowSlots[index];
                if (slot2.slotNPC != null)
                {
                    if (slot2.slotNPC.GetNPCType() == ENPCType.BasicBomb || slot2.slotNPC.GetNPCType() == ENPCType.BombSuper)
                    {
                        // Both bomb types are cast to BasicBombNPC, so both must be instances of
                        // it.
                        BasicBombNPC basicBombNPC = (BasicBombNPC)slot2.slotNPC;
                        // The integer maths multiplies before dividing. 40 damage with param1 50
                        // gives 40 * 150 / 100 = 60, and 33 with param1 10 gives 3630 / 100 = 36.
                        basicBombNPC.damageData.originValue = basicBombNPC.damageData.originValue * (100 + (int)cardLevelExcel.param1) / 100;
                        // The bomb's damage is also marked as coming from a character skill.
                        basicBombNPC.damageData.damageSource = EDamageSourceType.CharacterSkill;
                        
                    }

                }
            }

            //引爆炸弹
            for (int index = 0; index < allowSlots.Count; index++)
            {
                MapGridSlot slot2 = allowSlots[index];
                if (slot2.slotNPC != null)
                {
                    if (slot2.slotNPC.GetNPCType() == ENPCType.BasicBomb || slot2.slotNPC.GetNPCType() == ENPCType.BombSuper)
                    {
                        // The removed flag is read on each iteration, so a flag set while handling
                        // an earlier slot in this loop makes that bomb skipped.
                        if (slot2.slotNPC.hasRemoved)
                        {
                            continue;
                        }
                        //单个引爆炸弹
                        BasicBombNPC basicBombNPC = (BasicBombNPC)slot2.slotNPC;
                        // The caster is passed as the one who set the bomb off.
                        List<DisplayActionBase> action1 = basicBombNPC.BombExplore(slot2,
                                    controller.dataModel, input.casterIndex, true);

                        if (action1 != null)
                        {
                            list.AddRange(action1);
                        }

                    }

                }
            }
            return list;
        }

        /// <summary>
        /// Runs the same two passes directly on battleModel. Here the boosted bombs keep their
        /// earlier damage source, and the collected actions run in order.
        /// </summary>
        override public void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            List<DisplayActionBase> list = new List<DisplayActionBase>();

            MapGridSlot slot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
            DistanceStruct area = this.GetArea();
            List<MapGridSlot> allowSlots = MapDistanceComputer.GetAllowPosition(battleModel.mapData, slot.GetCoordinate, EDirection.Middle, area);

            //连环爆炸
            for (int index = 0; index < allowSlots.Count; index++)
            {
                MapGridSlot slot2 = allowSlots[index];
                if (slot2.slotNPC != null)
                {
                    if (slot2.slotNPC.GetNPCType() == ENPCType.BasicBomb || slot2.slotNPC.GetNPCType() == ENPCType.BombSuper)
                    {
                        BasicBombNPC basicBombNPC = (BasicBombNPC)slot2.slotNPC;
                        basicBombNPC.damageData.originValue = basicBombNPC.damageData.originValue * (100 + (int)cardLevelExcel.param1) / 100;

                    }

                }
            }

            //引爆炸弹
            for (int index = 0; index < allowSlots.Count; index++)
            {
                MapGridSlot slot2 = allowSlots[index];
                if (slot2.slotNPC != null)
                {
                    if (slot2.slotNPC.GetNPCType() == ENPCType.BasicBomb || slot2.slotNPC.GetNPCType() == ENPCType.BombSuper)
                    {
                        if (slot2.slotNPC.hasRemoved)
                        {
                            continue;
                        }
                        //单个引爆炸弹
                        BasicBombNPC basicBombNPC = (BasicBombNPC)slot2.slotNPC;
                        List<DisplayActionBase> action1 = basicBombNPC.BombExplore(slot2,
                                    battleModel, usecardInput.casterIndex, true);

                        if (action1 != null)
                        {
                            list.AddRange(action1);
                        }

                    }

                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }
        }
    }
}
