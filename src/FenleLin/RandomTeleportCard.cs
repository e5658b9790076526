/*
 * Picks a random landing slot for the target player and the facing they arrive with, once as
 * display actions and once directly on the battle model. Both methods build the same candidate
 * list, sort it with MapGridSlot.CompareSlot and index it with randomValues[0], so the same input
 * yields the same slot in both. Candidates are the portal tiles farthest from input.targetSlot or,
 * when there are none, every NPC-free slot other than that origin.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System;
using System.Linq;

namespace FenleLin
{
    /// <summary>
    /// 類似夢工廠 - 使用者隨機挑選傳送點
    /// 存檔點書籤 - 5 傳送點 <--- 我參考這個
    /// 進入遊戲 - 隨機挑選出發點
    /// </summary>
    public class RandomTeleportCard : AbstractRichCardBase
    {
        public override int getRandomRequireCount()
        {
            return 2; // 需要擲兩次亂數，一次位置(key sensitive)，一次方向(array)
        }

        /// <summary>
        /// Returns the base actions plus one TeleportToPosDA for input.targetPlayerIndex. The
        /// facing comes from a random neighbour direction, or in clockwise mode from the caster's
        /// clock direction.
        /// </summary>
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);

            List<MapGridSlot> allowSlots = new List<MapGridSlot>();
            PlayerBase player = controller.dataModel.getPlayer(input.casterIndex);

            // Farthest portal tiles are preferred; the fallback loop below only runs when this
            // search finds nothing.
            allowSlots = MapDistanceComputer.GetFarthestSpecificTile<MapSlotEffect_Portal>(controller.dataModel.mapData, input.targetSlot);
            if (allowSlots.Count == 0)
            {
                foreach (var slot in controller.dataModel.mapData)
                {
                    if (slot.x == input.targetSlot.x &&
                        slot.y == input.targetSlot.y)
                    { // 不包含原點
                        continue;
                    }

                    if (slot.slotNPC == null)
                    {
                        allowSlots.Add(slot);
                    }
                }
            }

            // The index is computed before sorting but used after it, so it addresses the sorted
            // order. Example: 5 candidates and randomValues[0] = 0.42 give Floor(2.1) = 2, the
            // third slot after sorting.
            int randomIndex = (int)System.Math.Floor(allowSlots.Count * input.randomValues[0]);
            allowSlots.Sort(MapGridSlot.CompareSlot);
            MapGridSlot targetSlot = allowSlots[randomIndex];

            EDirection direction = EDirection.Middle;
            if (!GameDefinitions.Instance.IS_CLOCKWISEMOVE)
            {
                DorvimexLogger.Log("allowSlots.Count" + allowSlots.Count + "randomIndex　" + randomIndex + " => " + targetSlot.x + "," + targetSlot.y);
                // Neighbour keys are sorted so the pick does not depend on dictionary order.
                // dirList has one entry per neighbour, so its length equals neighborSlot.Count.
                // Example: 3 neighbours and randomValues[1] = 0.7 give Floor(2.1) = 2, the third
                // direction.
                List<EDirection> dirList = targetSlot.neighborSlot.Keys.ToList();
                dirList.Sort();
                int randomDir = (int)System.Math.Floor(allowSlots[randomIndex].neighborSlot.Count * input.randomValues[1]);
                direction = dirList[randomDir];
            }
            else
            {
                // In clockwise mode the facing points from the landing slot toward the next slot
                // along the caster's clock direction, and no second random value is used.
                MapGridSlot nextSlot = controller.dataModel.mapData.GetNextSlot(targetSlot, player.currentClockDirection);
                direction = controller.dataModel.mapData.GetNeighborDirection(targetSlot, nextSlot);
            }

            TeleportToPosDA teleportToPosDA = new TeleportToPosDA(input.targetPlayerIndex, targetSlot.x, targetSlot.y, direction, true, true);
            displayActionList.Add(teleportToPosDA);

            return displayActionList;
        }

        /// <summary>
        /// Repeats the same slot pick on the model, then writes currentSlot and currentDirection on
        /// the caster. Here the facing is taken from the clock direction in every case.
        /// </summary>
        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            List<MapGridSlot> allowSlots = new List<MapGridSlot>();
            PlayerBase player = battleModel.getPlayer(usecardInput.casterIndex);

            allowSlots = MapDistanceComputer.GetFarthestSpecificTile<MapSlotEffect_Portal>(battleModel.mapData, usecardInput.targetSlot);
            if (allowSlots.Count == 0)
            {
                foreach (var slot in battleModel.mapData)
                {
                    if (slot.x == usecardInput.targetSlot.x &&
                        slot.y == usecardInput.targetSlot.y)
                    { // 不包含原點
                        continue;
                    }

                    if (slot.slotNPC == null)
                    {
                        allowSlots.Add(slot);
                    }
                }
            }
            int randomIndex = (int)System.Math.Floor(allowSlots.Count * usecardInput.randomValues[0]);
            allowSlots.Sort(MapGridSlot.CompareSlot);
            MapGridSlot targetSlot = allowSlots[randomIndex];

            MapGridSlot nextSlot = battleModel.mapData.GetNextSlot(targetSlot, player.currentClockDirection);
            EDirection direction = battleModel.mapData.GetNeighborDirection(targetSlot, nextSlot);
            player.currentSlot = targetSlot;
            player.currentDirection = direction;
        }
    }
}
