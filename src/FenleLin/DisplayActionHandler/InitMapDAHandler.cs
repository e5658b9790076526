/*
 * Builds the battle map view. It clears old slots and sets the arena level on the pre-battle
 * popup. It then creates one slot object per grid slot from the model, positions it and registers
 * it in the controller's slot table by x and y, pausing briefly every few slots so they appear in
 * batches. Finally it replaces the sundry objects with ones built from the action's map data and
 * reports finished.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using UnityEngine;
using FenleLin;
using System.Collections.Generic;
using System.Collections;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace FenleLin.DisplayActionHandler
{
    public class InitMapDAHandler : ClientDAHandlerBase<InitMapDA>
    {
        public InitMapDAHandler() : base()
        {
        }

        protected override System.Collections.IEnumerator ExecuteDAInternal(InitMapDA cmd, ClientBattleControllerBase controller)
        {
            controller.ClearMap();
            #region Test Slots
            List<MapGridSlot> newList = controller.runtimeModel.mapData.GetAllSlots();
            PreBattlePopup popup = OverlapUIManager.Instance.GetPanel<PreBattlePopup>(EUIPanelType.Popup);
            popup.SetArena(controller.battleSetting.arenaLevel);
            RandomGenerator.GetRandomSortList(newList);
            int count = 0;
            // A short pause follows every fourth slot created. With 10 slots the pauses come after
            // the 4th and 8th, 0.1 seconds in total. Slots whose prefab failed to load are not
            // counted.
            foreach (MapGridSlot mapSlot in newList)
            {
                string prefabName = "MapSlot";
                MapSlotBehavior prefab = StaticDataGetter.LoadSlotPrefab(prefabName);
                if (prefab != null)
                {
                    MapSlotBehavior slot = GameObject.Instantiate(prefab);
                    SetSlotData(slot, mapSlot, controller);
                    slot.gameObject.transform.gameObject.SetLayerRecursively_Dorvimex(GameobjectLayer.GetLayerIndex(LayerIndex.BattleMapSlot));
                    count++;
                    if(count % 4 == 0)
                    {
                        yield return new WaitForSeconds(0.05f);
                    }
                }
            }
            #endregion

            #region Test Sundrys
            controller.ClearSundry();

            foreach (SundryObjectBase sundryData in cmd.mapData.originSundryData.Values)
            {
                controller.createSundry(sundryData);
            }
            #endregion

            yield return null;
            FinishHandler(cmd);
        }

        /// <summary>
        /// Parents the slot under the map root, resets its scale and rotation, places it at the
        /// grid coordinate and binds its data. slotBehaTable is keyed by x and then by y. The inner
        /// assignment overwrites, so a duplicate coordinate keeps the later slot.
        /// </summary>
        private void SetSlotData(MapSlotBehavior slot, MapGridSlot dataSlot, ClientBattleControllerBase controller)
        {
            slot.transform.parent = controller.transMapSlots;
            slot.transform.localScale = Vector3.one;
            slot.SetRotation(EDirection.Up);
            slot.SetToFenleLinPosition(dataSlot.x, dataSlot.y);
            slot.SetData(dataSlot, null);
            if (!controller.slotBehaTable.ContainsKey(slot.SlotData.x))
            {
                controller.slotBehaTable.Add(slot.SlotData.x, new Dictionary<int, MapSlotBehavior>());
            }
            controller.slotBehaTable[slot.SlotData.x][slot.SlotData.y] = slot;
        }
    }
}
