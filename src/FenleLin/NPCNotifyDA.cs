/*
 * Replaces NPC objects on the map. Execute walks every slot in mapData and, wherever the slot's
 * NPC has npcId, puts npcData in its place.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class NPCNotifyDA : DisplayActionBase
    {
        public int npcId;
        public NPCBase npcData;
        public ENPCNotifyType notifyType;

        public NPCNotifyDA(int npcId, NPCBase npcData, ENPCNotifyType notifyType)
        {
            this.npcId = npcId;
            this.npcData = npcData;
            this.notifyType = notifyType;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);

            // Every matching slot is replaced, not just the first. Slots without an NPC are
            // skipped, and if nothing matches the map is left unchanged.
            foreach (var slot in dataModel.mapData)
            {
                if (slot.slotNPC != null && slot.slotNPC.npcID == npcId)
                {
                    slot.slotNPC = npcData;
                }
            }
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[npc = {0}]", npcData);
        }
    }
}
