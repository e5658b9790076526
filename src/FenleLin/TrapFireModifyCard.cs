/*
 * Variant of the fire-trap card. It places TrapFireModifyNPCs, built with the param1 damage and
 * param2, on every slot in the card's area around the target that has no NPC, no player and no
 * portal effect. Only the display-action path, useThisCard, is defined here.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class TrapFireModifyCard : AbstractRichCardBase
    {
        public TrapFireModifyCard()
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
            List<MapGridSlot> list2 = new List<MapGridSlot>();
            foreach (MapGridSlot current in allowPosition)
            {
                // Only the portal effect is excluded here, so RandomGods and RandomTeleport slots
                // can receive a trap.
                if (current.slotNPC == null && current.GetPlayerOnSlot(controller.dataModel) == null && current.slotEffect.GetType() != typeof(MapSlotEffect_Portal))
                {
                    list2.Add(current);
                }
            }
            for (int i = 0; i < list2.Count; i++)
            {
                // Unlike TrapFireNPC, this NPC is built without the area.
                CreateNPCAtPosDA value = new CreateNPCAtPosDA(list2[i].GetCoordinate, new TrapFireModifyNPC(damageData, (int)this.cardLevelExcel.param2), input.casterIndex, 1);
                list.Add(value);
            }
            return list;
        }
    }
}
