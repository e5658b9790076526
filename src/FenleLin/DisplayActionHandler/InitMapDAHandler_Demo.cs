/*
 * Builds the demo map display. It clears the map and instantiates one slot object per map slot
 * from the shuffled list, registering each in controller.slotBehaTable by x and then y. It then
 * clears all sundries and recreates them from the command's origin sundry data before finishing.
 * Pausing every few slots spreads the slot creation over time.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Core.Libraries;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace FenleLin.DisplayActionHandler
{
    public class InitMapDAHandler_Demo : ClientDAHandlerBase_Demo<InitMapDA>
    {
        private const float SLOT_DISTANCE = 10f;

        protected override IEnumerator ExecuteDAInternal(InitMapDA cmd, ClientBattleControllerBase controller)
        {
            controller.ClearMap();

            List<MapGridSlot> newList = controller.runtimeModel.mapData.GetAllSlots();
            RandomGenerator.GetRandomSortList<MapGridSlot>(newList);
            int count = 0;

            foreach (MapGridSlot mapSlot in newList)
            {
                string prefabName = "MapSlot";

                MapSlotBehavior prefab = StaticDataGetter.LoadSlotPrefab(prefabName);
                if (prefab != null)
                {
                    MapSlotBehavior slot = GameObject.Instantiate<MapSlotBehavior>(prefab);
                    SetSlotData(slot, mapSlot, controller);
                    slot.transform.gameObject.SetLayerRecursively_Dorvimex(GameobjectLayer.GetLayerIndex(LayerIndex.BattleMapSlot));

                    count++;
                    // Pauses 0.05 seconds after every fourth created slot; for example, 20 slots
                    // give 5 pauses, about 0.25 seconds in total. Slots whose prefab fails to load
                    // are not counted.
                    if (count % 4 == 0)
                    {
                        yield return new WaitForSeconds(0.05F);
                    }
                }
            }

            controller.ClearSundry();
			foreach (SundryObjectBase data in cmd.mapData.originSundryData.Values)
            {
                controller.createSundry(data);

            }
            yield return null;

            FinishHandler(cmd);
        }
        /// <summary>
        /// Parents the slot under the controller's map root and places it at its grid position
        /// facing Up, then binds the data. It stores the slot in slotBehaTable[x][y], creating the
        /// inner row dictionary on first use; a repeated coordinate overwrites the earlier slot.
        /// </summary>
        private void SetSlotData(MapSlotBehavior slot, MapGridSlot dataSlot, ClientBattleControllerBase controller)
        {
            slot.transform.parent = controller.transMapSlots;
            slot.transform.localScale = Vector3.one;

            slot.SetRotation(EDirection.Up);
            slot.SetToFenleLinPosition(dataSlot.x, dataSlot.y);
            
            slot.SetData(dataSlot);

            if (!controller.slotBehaTable.ContainsKey(slot.SlotData.x))
            {
                controller.slotBehaTable.Add(slot.SlotData.x, new Dictionary<int, MapSlotBehavior>());
            }

            controller.slotBehaTable[slot.SlotData.x][slot.SlotData.y] = slot;
        }
    }
}
