/*
 * An NPC whose type is always Building. Clone makes a shallow copy. OnNPCClear emits one removal
 * action with the Clear method and sets hasRemoved, so later calls return an empty list.
 */
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// NPC-Building基礎邏輯操作物件
    /// </summary>
    public abstract class BuildingBase : NPCBase
    {
        public EBuildingType buildingType;

        protected BuildingBase() : base()
        {

        }

        public override ENPCType npcType
        {
            get
            {
                return ENPCType.Building; 
            }
        }

        public BuildingBase Clone()
        {
            object buildingBase = base.MemberwiseClone();
            return (BuildingBase)buildingBase;
        }

        public override List<DisplayActionBase> OnNPCClear(MapGridSlot currentPos, BattleModel model)
        {
            var das = new List<DisplayActionBase>();

            // The hasRemoved flag guards against queuing a second removal for the same building.
            if (!hasRemoved)
            {
                das.Add(new BuildingRemoveDA(currentPos.x, currentPos.y, this.npcID, ENPCRemoveMethod.Clear));
                hasRemoved = true;
            }

            return das;
        }
    }
}
