/*
 * Places a new building owned by a given player at a map coordinate. Execute rejects a null
 * template, a missing slot or a portal slot. It then clones the template, sets owner and level,
 * initialises the clone and asks the model to add it. The clone and the resolved slot stay in
 * realBuilding and computeSlot.
 */
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class CreateBuildingAtPosDA : DisplayActionBase
    {
        public CreateBuildingAtPosDA(MapSlotCoordinate slot, BuildingBase building,int ownerIndex, int level = 1)
        {
            this.slotCoord = slot;
            this.ownerIndex = ownerIndex;
            this.originBuilding = building;
            this.level = level;
        }

        public MapSlotCoordinate slotCoord;
        public BuildingBase originBuilding;
        public int level;
        public int ownerIndex = -1;
        //runtime
        public BuildingBase realBuilding;
        public MapGridSlot computeSlot;
        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            PlayerBase ownerPlayer = dataModel.getPlayer(ownerIndex);
            if (originBuilding == null)
            {
                throw new DAExecuteExcetion(this, "OriginBuilding is null");
            }
            computeSlot = dataModel.mapData.getSlot(slotCoord.x, slotCoord.y);
            if (computeSlot == null)
            {
                throw new DAExecuteExcetion(this, "OriginSlot is null");
            }
            // Compares the exact runtime type, so only MapSlotEffect_Portal itself is refused, not
            // types derived from it.
            if (computeSlot.slotEffect.GetType() == typeof(MapSlotEffect_Portal))
            {
                throw new DAExecuteExcetion(this, "OriginSlot is portal");
            }

            realBuilding = originBuilding.Clone();
            realBuilding.ownerPlayer = ownerPlayer;
            realBuilding.level = level;
            realBuilding.init();

            GameOPResultCode tempResult = dataModel.AddNewBuilding(slotCoord.x, slotCoord.y, realBuilding);
            // Any result code that is not a general success aborts the action, and the code goes
            // into the exception message.
            if (!tempResult.IsGeneralSuccsess())
            {
                throw new DAExecuteExcetion(this, "ResultCode = " + tempResult);
            }
        }

    }
}
