/*
 * Clears the building from the map slot at (x, y), after checking that any building there has the
 * expected NPC id. Unlike the other actions here, base.Execute runs after the slot is cleared.
 */
using Dorvimex.Core.Libraries;

namespace FenleLin
{
    public class BuildingRemoveDA : DisplayActionBase
    {
        public int x;
        public int y;
        public int npcId;
        public ENPCRemoveMethod removeMehtod = ENPCRemoveMethod.Clear;
        public BuildingRemoveDA(int x, int y, int npcId, ENPCRemoveMethod removeMethod)
        {
            this.x = x;
            this.y = y;
            this.npcId = npcId;
            this.removeMehtod = removeMethod;
        }
        protected override void Execute(BattleModel dataModel)
        {
            MapGridSlot slot = dataModel.mapData.getSlot(x, y);
            if (slot == null)
            {
                throw new DAExecuteExcetion(this, "No Slot");
            }
            // An empty slot is only logged, and the slot is still set to null. A mismatched id
            // throws before clearing, so that building stays in place.
            if (slot.building == null)
            {
                DorvimexLogger.Log("Slot:" + slot.ToString() + " has no building to remove");
            }
            else
            {
                if (slot.building.npcID != npcId)
                {
                    throw new DAExecuteExcetion(this, string.Format("Building ID error, expected {0} but was {1}", npcId, slot.building.npcID));
                }
            }

            slot.building = null;
            base.Execute(dataModel);
        }
    }
}
