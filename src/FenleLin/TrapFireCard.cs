/*
 * Fills free slots around a target point with fire-trap NPCs. Both paths gather the slots
 * GetAllowPosition returns for the card's area around the target slot. They keep the slots with no
 * NPC, no player and none of three excluded slot effects. Each remaining slot gets one TrapFireNPC
 * built with the param1 damage, the area and param2. useThisCard returns these creation actions
 * after the base ones, and PreExecuteAtModel applies them straight to a BattleModel.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class TrapFireCard : AbstractRichCardBase
    {
        public TrapFireCard()
        {
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.useThisCard(controller, input);
            MapGridSlot slot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
            DistanceStruct area = this.GetArea();
            List<MapGridSlot> allowPosition = MapDistanceComputer.GetAllowPosition(controller.dataModel.mapData, slot.GetCoordinate, EDirection.Middle, area);
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.TrapFire,
                originValue = (int)this.cardLevelExcel.param1,
                casterIndex = input.casterIndex
            };
            // If every slot is filtered out, no trap is created and only the base actions are
            // returned.
            List<MapGridSlot> list2 = new List<MapGridSlot>();
            foreach (MapGridSlot current in allowPosition)
            {
                // GetType compares exact types, so subclasses of the three excluded effects are
                // not filtered out. Occupied slots are skipped, so a trap is never placed on a
                // slot already holding an NPC or a player.
                if (current.slotNPC == null && current.GetPlayerOnSlot(controller.dataModel) == null && current.slotEffect.GetType() != typeof(MapSlotEffect_Portal) && current.slotEffect.GetType() != typeof(MapSlotEffect_RandomGods) && current.slotEffect.GetType() != typeof(MapSlotEffect_RandomTeleport))
                {
                    list2.Add(current);
                }
            }
            for (int i = 0; i < list2.Count; i++)
            {
                // One action per kept slot: five qualifying slots give five CreateNPCAtPosDA
                // actions, all with the caster's index.
                CreateNPCAtPosDA value = new CreateNPCAtPosDA(list2[i].GetCoordinate, new TrapFireNPC(damageData, area, (int)this.cardLevelExcel.param2), input.casterIndex, 1);
                list.Add(value);
            }
            return list;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            List<DisplayActionBase> list = new List<DisplayActionBase>();
            MapGridSlot slot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
            DistanceStruct area = this.GetArea();
            List<MapGridSlot> allowPosition = MapDistanceComputer.GetAllowPosition(battleModel.mapData, slot.GetCoordinate, EDirection.Middle, area);
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.TrapFire,
                originValue = (int)this.cardLevelExcel.param1,
                casterIndex = usecardInput.casterIndex
            };
            List<MapGridSlot> list2 = new List<MapGridSlot>();
            foreach (MapGridSlot current in allowPosition)
            {
                if (current.slotNPC == null && current.GetPlayerOnSlot(battleModel) == null && current.slotEffect.GetType() != typeof(MapSlotEffect_Portal) && current.slotEffect.GetType() != typeof(MapSlotEffect_RandomGods) && current.slotEffect.GetType() != typeof(MapSlotEffect_RandomTeleport))
                {
                    list2.Add(current);
                }
            }
            for (int i = 0; i < list2.Count; i++)
            {
                CreateNPCAtPosDA value = new CreateNPCAtPosDA(list2[i].GetCoordinate, new TrapFireNPC(damageData, area, (int)this.cardLevelExcel.param2), usecardInput.casterIndex, 1);
                list.Add(value);
            }
            // The actions run only after all slots are chosen, so traps created here do not affect
            // the filter for other slots in the same cast.
            for (int j = 0; j < list.Count; j++)
            {
                list[j].ExcuteOutside(battleModel);
            }
        }
    }
}
