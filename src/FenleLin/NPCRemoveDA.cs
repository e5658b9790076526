/*
 * Clears the NPC from the slot at (x, y). A missing slot throws, an empty slot is only logged, and
 * an NPC whose id differs from npcId throws before anything is cleared.
 */
using Dorvimex.Core.Libraries;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin {
    public class NPCRemoveDA : DisplayActionBase {
        public int x;
        public int y;
        public int npcId;
        public ENPCRemoveMethod removeMehtod = ENPCRemoveMethod.Clear;

        public NPCRemoveDA(int x, int y, int npcId, ENPCRemoveMethod removeMethod) {
            this.x = x;
            this.y = y;
            this.npcId = npcId;
            this.removeMehtod = removeMethod;
        }

        /// <summary>
        /// base.Execute runs after the removal here, so it is reached only when no exception was
        /// thrown.
        /// </summary>
        protected override void Execute(BattleModel dataModel) {
            var slot = dataModel.mapData.getSlot(x, y);
            if (slot == null) {
                throw new DAExecuteExcetion(this, "No Slot");
            }
            if (slot.slotNPC == null) {
                DorvimexLogger.Log("Slot:" + slot.ToString() + " has no NPC to remove");
            } else {
                if (slot.slotNPC.npcID != npcId) {
                    throw new DAExecuteExcetion(this, string.Format("NPC ID error", npcId, slot.slotNPC.npcID));
                }
            }
            // This line is reached both for a matching NPC and for a slot that was already empty.
            slot.slotNPC = null;
            base.Execute(dataModel);
        }
    }
}
