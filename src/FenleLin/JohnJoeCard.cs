/*
 * Teleports the targeted player to a chosen slot and gives that player a dice buff. The
 * destination comes from the nearest slots holding a MapSlotEffect_Wonder effect, measured from
 * the target slot. If there are none, it comes from every NPC-free slot except the target slot,
 * and one random value picks from the sorted candidates. UseActiveSkill picks the facing at random
 * with a second value or clockwise, following GameDefinitions.IS_CLOCKWISEMOVE. PreExecuteAtModel
 * always uses the clockwise facing and runs its actions on the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class JohnJoe_ChCard : CharacterActiveSkillCardBase
    {
        public JohnJoe_ChCard()
        {
        }

        /// <summary>
        /// Two random values are needed: randomValues[0] picks the destination slot and
        /// randomValues[1] picks the facing.
        /// </summary>
        override public int getRandomRequireCount()
        {
            return 2;
        }

        public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
            List<MapGridSlot> allowSlots = new List<MapGridSlot>();
            PlayerBase player = controller.dataModel.getPlayer(input.casterIndex);

            // The result of this lookup replaces the empty list created above.
            allowSlots = MapDistanceComputer.GetNearestSpecificTile<MapSlotEffect_Wonder>(controller.dataModel.mapData, input.targetSlot);

            // Fallback when no wonder tile is found: any NPC-free slot other than the target slot.
            // If that finds nothing as well, the list is empty and the index below has no element
            // to select.
            if (allowSlots.Count == 0)
            {
                foreach (MapGridSlot possibleSlot in controller.dataModel.mapData)
                {
                    if (possibleSlot.x == input.targetSlot.x && possibleSlot.y == input.targetSlot.y)
                    {
                        continue;
                    }

                    if (possibleSlot.slotNPC == null)
                    {
                        allowSlots.Add(possibleSlot);
                    }
                }
            }




            // The index is taken before the sort, which works because sorting does not change
            // Count. With 5 candidates and 0.45, for example, floor(2.25) = 2.
            int randomTileCode = (int)Math.Floor(allowSlots.Count * input.randomValues[0]);
            // Sorting with CompareSlot gives the candidates a fixed order, so a given random index
            // always means the same slot however the candidates were gathered.
            allowSlots.Sort(MapGridSlot.CompareSlot);


            MapGridSlot destslot = allowSlots[randomTileCode];

            var randomDirection = EDirection.Middle;
            if (!GameDefinitions.Instance.IS_CLOCKWISEMOVE)
            {
                DorvimexLogger.Log("allowSlots.Count" + allowSlots.Count + "randomIndex　" + randomTileCode + " => " + destslot.x + "," + destslot.y);
                var destKeys = destslot.neighborSlot.Keys.ToList();
                destKeys.Sort();
                // The sorted keys and the destination's neighbour count let the same value always
                // pick the same direction. randomValues[1] must be below 1.
                int randomDirectionCode = (int)Math.Floor(allowSlots[randomTileCode].neighborSlot.Count * input.randomValues[1]);
                randomDirection = destKeys[randomDirectionCode];
            }
            else
            {
                MapGridSlot nextSlot = controller.dataModel.mapData.GetNextSlot(destslot, (EDirection)player.currentClockDirection);
                randomDirection = controller.dataModel.mapData.GetNeighborDirection(destslot, nextSlot);
            }


            // The player teleported is input.targetPlayerIndex, not the caster.
            TeleportToPosDA item = new TeleportToPosDA(
                     input.targetPlayerIndex,
                     destslot.x,
                     destslot.y,
                     randomDirection,
                     true, true);
            list.Add(item);

            List<DiceBuff> dicebuff = new List<DiceBuff>();
            // A single DiceBuff built with 0 is applied to the same target player.
            dicebuff.Add(new DiceBuff(0));
            list.Add(new ApplyDiceBuffDA(input.targetPlayerIndex, dicebuff));
            return list;
        }

        /// <summary>
        /// Makes the same destination choice with randomValues[0], then builds a clockwise facing,
        /// the teleport and the dice buff, and runs each of them on battleModel in order.
        /// </summary>
        override public void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            List<DisplayActionBase> list = new List<DisplayActionBase>();
            List<MapGridSlot> allowSlots = new List<MapGridSlot>();
            PlayerBase player = battleModel.getPlayer(usecardInput.casterIndex);


            allowSlots = MapDistanceComputer.GetNearestSpecificTile<MapSlotEffect_Wonder>(battleModel.mapData, usecardInput.targetSlot);

            if (allowSlots.Count == 0)
            {
                foreach (MapGridSlot possibleSlot in battleModel.mapData)
                {
                    if (possibleSlot.x == usecardInput.targetSlot.x && possibleSlot.y == usecardInput.targetSlot.y)
                    {
                        continue;
                    }

                    if (possibleSlot.slotNPC == null)
                    {
                        allowSlots.Add(possibleSlot);
                    }
                }
            }

            int randomTileCode = (int)Math.Floor(allowSlots.Count * usecardInput.randomValues[0]);


            allowSlots.Sort(MapGridSlot.CompareSlot);

            MapGridSlot destslot = allowSlots[randomTileCode];

            var randomDirection = EDirection.Middle;

            MapGridSlot nextSlot = battleModel.mapData.GetNextSlot(destslot, (EDirection)player.currentClockDirection);
            randomDirection = battleModel.mapData.GetNeighborDirection(destslot, nextSlot);

            TeleportToPosDA item = new TeleportToPosDA(
                     usecardInput.targetPlayerIndex,
                     destslot.x,
                     destslot.y,
                     randomDirection,
                     true, true);
            list.Add(item);

            List<DiceBuff> dicebuff = new List<DiceBuff>();
            dicebuff.Add(new DiceBuff(0));
            list.Add(new ApplyDiceBuffDA(usecardInput.targetPlayerIndex, dicebuff));

            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }
        }
    }
}
