/*
 * Groups the chest slot rows by chest type during Init, each type in a table ordered by slot
 * index, so getChestSlotChance can hand back the slots of one chest in ascending slot order.
 */
namespace Dorvimex.Game.Entity
{
    using System.Collections.Generic;
    using Dorvimex.Core.Data;
    using Dorvimex.Core.Libraries;

    public class ChestSlotExcelManager : DataWithIDManager<ChestSlotExcelEntity, string>
    {
        public static ChestSlotExcelManager Instance = new ChestSlotExcelManager();

        /// <summary>
        /// Chest type to slot index to row; the SortedDictionary keeps ascending index order
        /// whatever the row order.
        /// </summary>
        private Dictionary<string, SortedDictionary<int, ChestSlotExcelEntity>> chestSlotTable = new Dictionary<string, SortedDictionary<int, ChestSlotExcelEntity>>();

        protected override bool Init(bool forceInit = false)
        {
            // The base result is returned unchanged, even when duplicate slots are skipped below.
            bool result = base.Init(forceInit);
            // Replaced rather than cleared, so a repeated Init keeps no rows from an earlier pass.
            chestSlotTable = new Dictionary<string, SortedDictionary<int, ChestSlotExcelEntity>>();
            foreach (ChestSlotExcelEntity entity in m_list)
            {
                if (!chestSlotTable.ContainsKey(entity.chestType))
                {
                    chestSlotTable.Add(entity.chestType, new SortedDictionary<int, ChestSlotExcelEntity>());
                }
                // A second row with the same chest type and slot index is logged and skipped, so
                // the first one stays.
                if (chestSlotTable[entity.chestType].ContainsKey(entity.slotIndex))
                {
                    DorvimexLogger.LogError(string.Format("ChestSlotExcelManager chestType={0},slotIndex={1} duplicate", entity.chestType, entity.slotIndex));
                    continue;
                }
                chestSlotTable[entity.chestType].Add(entity.slotIndex, entity);
            }
            return result;
        }

        /// <summary>
        /// The card slots of a chest type, by slot index (empty when the chest type has none)
        /// </summary>
        public SortedDictionary<int, ChestSlotExcelEntity> getChestSlotChance(string chestType)
        {
            if (chestType != null && chestSlotTable.ContainsKey(chestType))
            {
                // The stored table itself is returned, so changes made by a caller alter it.
                return chestSlotTable[chestType];
            }
            // A null or unknown chest type gets a fresh empty table, so callers can loop without a
            // null check.
            return new SortedDictionary<int, ChestSlotExcelEntity>();
        }
    }
}
