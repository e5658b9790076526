/*
 * Slot effect that teleports the stopping player to a random slot, other than their own and free
 * of NPCs, then picks the direction they face there. Cards cannot be used on this slot.
 */
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenleLin
{
    public class MapSlotEffect_RandomTeleport : MapSlotEffectBase
    {
        public MapSlotEffect_RandomTeleport()
        {
        }

        /// <summary>
        /// can you use card on this slot?
        /// </summary>
        public override bool IsCardUsableOnSlot
        {
            get
            {
                return false;
            }
        }

        public override List<DisplayActionBase> OnPlayerStayTriggerGrid(PlayerBase player, BattleModel model)
        {
            List<MapGridSlot> allSlot = new List<MapGridSlot>();
            foreach (var mapSlot in model.mapData)
            {
                if (mapSlot.x != player.currentSlot.x || mapSlot.y != player.currentSlot.y)
                {
                    if (mapSlot.slotNPC == null)
                    {
                        allSlot.Add(mapSlot);
                    }
                }
            }
            //随机地图格子
            int randomSlotCount = (int)Math.Floor(allSlot.Count * model.storeRandomValue);
            // Sorting with MapGridSlot.CompareSlot makes the candidate order independent of how
            // mapData enumerates, so the same random value picks the same slot.
            allSlot.Sort(MapGridSlot.CompareSlot);
            // Example: 10 candidates and a stored value of 0.35 give Math.Floor(3.5) = 3, the
            // fourth slot after sorting.
            var slot = allSlot[randomSlotCount];
            //随机方向
            EDirection initEDirection = EDirection.Middle;
            if (!GameDefinitions.Instance.IS_CLOCKWISEMOVE)
            {
                var neighborCount = slot.neighborSlot.Keys.ToList();
                neighborCount.Sort();
                // The same stored value picks the direction: with four neighbors, Math.Floor(1.4)
                // = 1, the second sorted direction.
                var directCount = (int)Math.Floor(allSlot[randomSlotCount].neighborSlot.Count * model.storeRandomValue);
                initEDirection = neighborCount[directCount];
            }
            else
            {
                // In clockwise movement the player faces the next slot along their current clock
                // direction.
                var nextslot = model.mapData.GetNextSlot(slot, player.currentClockDirection);
                initEDirection = model.mapData.GetNeighborDirection(slot, nextslot);
            }
            List<DisplayActionBase> displayLink = new List<DisplayActionBase>();
            displayLink.Add(new TeleportToPosDA(player.playerIndex, slot.x, slot.y, initEDirection));
            return displayLink;
        }
    }
}
