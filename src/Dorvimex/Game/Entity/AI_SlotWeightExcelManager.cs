/*
 * Indexes the slot-weight rows loaded by the base manager into a two-level table: slotWeightID
 * first, then slotType. GetDataBy_WeightID can then hand back every slot type's row for one weight
 * set in a single call. Before Init runs, the table is empty and lookups return null.
 */
namespace Dorvimex.Game.Entity
{
    using System.Collections.Generic;
    using Dorvimex.Core.Data;

    /// <summary>
    /// AI Slot表
    /// </summary>
    public class AI_SlotWeightExcelManager : DataWithIDManager<AI_SlotWeightExcelEntity, string>
    {
        private Dictionary<string, Dictionary<string, AI_SlotWeightExcelEntity>> SlotWeightSlotTypeTable = new Dictionary<string, Dictionary<string, AI_SlotWeightExcelEntity>>();
        public static AI_SlotWeightExcelManager Instance = new AI_SlotWeightExcelManager();

        protected override bool Init(bool forceInit = false)
        {
            bool isInitSucceseed = base.Init(forceInit);

            // The table is replaced with a new dictionary rather than cleared. A dictionary handed
            // out earlier by GetDataBy_WeightID therefore keeps its old contents after a re-Init.
            SlotWeightSlotTypeTable = new Dictionary<string, Dictionary<string, AI_SlotWeightExcelEntity>>();
            foreach (var item in m_list)
            {
                if (!SlotWeightSlotTypeTable.ContainsKey(item.slotWeightID))
                {
                    SlotWeightSlotTypeTable.Add(item.slotWeightID, new Dictionary<string, AI_SlotWeightExcelEntity>());
                }
                // If two rows share a slotType within one slotWeightID, the first row in m_list
                // wins and later ones are skipped without error.
                if (SlotWeightSlotTypeTable[item.slotWeightID].ContainsKey(item.slotType))
                {
                    continue;
                }
                SlotWeightSlotTypeTable[item.slotWeightID].Add(item.slotType, item);
            }
            return isInitSucceseed;
        }

        public Dictionary<string, AI_SlotWeightExcelEntity> GetDataBy_WeightID(string weightID)
        {
            // The null check is needed because Dictionary.ContainsKey throws on a null key.
            if (weightID == null)
            {
                return null;
            }
            if (SlotWeightSlotTypeTable.ContainsKey(weightID))
            {
                return SlotWeightSlotTypeTable[weightID];
            }
            return null;
        }
    }
}
