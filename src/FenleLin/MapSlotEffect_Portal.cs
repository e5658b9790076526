/*
 * Slot effect that teleports the stopping player to a fixed target slot and picks the direction
 * they face on arrival. Cards cannot be used on a portal slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class MapSlotEffect_Portal : MapSlotEffectBase
    {
        /// <summary>
        /// The target must be a slot present in the map, since the result of getSlot is
        /// dereferenced below.
        /// </summary>
        [ProtoMember(1002)]
        public int targetSlotX;

        [ProtoMember(1003)]
        public int targetSlotY;

        public MapSlotEffect_Portal()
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
            var curslot = model.mapData.getSlot(targetSlotX, targetSlotY);
            EDirection initEDirection = EDirection.Middle;
            if (!GameDefinitions.Instance.IS_CLOCKWISEMOVE)
            {
                var neighborCount = curslot.neighborSlot.Keys.ToList();
                neighborCount.Sort();
                // In free movement the direction comes from the sorted neighbor directions: with
                // three neighbors and a stored random value of 0.5, Math.Floor(1.5) gives index 1,
                // the second direction.
                var directCount = (int)Math.Floor(curslot.neighborSlot.Count * model.storeRandomValue);
                initEDirection = neighborCount[directCount];
            }
            else
            {
                //originslot
                var nextslot = model.mapData.GetNextSlot(curslot, player.currentClockDirection);
                // In clockwise movement the player faces the slot that follows the target along
                // their current clock direction.
                initEDirection = model.mapData.GetNeighborDirection(curslot, nextslot);
            }
            List<DisplayActionBase> displayLink = new List<DisplayActionBase>();
            displayLink.Add(new TeleportToPosDA(player.playerIndex, curslot.x, curslot.y, initEDirection));
            return displayLink;
        }
    }
}
