/*
 * Places a new NPC on a map cell. Execute clones the template NPC, gives the clone the owner and
 * level, initialises it, and adds it to the model at slotCoord. It refuses a null template, a
 * missing cell and a cell whose effect is a portal. It also throws if AddNewNPC does not report
 * general success. The history entry records the owner and the cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.GameOP;

namespace FenleLin
{
    /// <summary>
    /// 在指定位置产生NPC的DA
    /// </summary>
    public class CreateNPCAtPosDA : DisplayActionBase
    {
        public MapSlotCoordinate slotCoord;
        public NPCBase originNPC;
        public int level;
        public int ownerIndex = -1;

        /// <summary>
        /// The clone that is actually placed on the map. The template in originNPC is never added
        /// itself.
        /// </summary>
        public NPCBase realNPC;
        public MapGridSlot computeSlot;

        /// <summary>
        /// 服务器产生的action
        /// </summary>
        public CreateNPCAtPosDA(MapSlotCoordinate slot, NPCBase npc, int ownerIndex, int level = 1)
        {
            slotCoord = slot;
            this.ownerIndex = ownerIndex;
            originNPC = npc;
            this.level = level;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);

            var ownerPlayer = dataModel.getPlayer(ownerIndex);

            if (originNPC == null)
                throw new DAExecuteExcetion(this, "OriginNPC is null");

            computeSlot = dataModel.mapData.getSlot(slotCoord.x, slotCoord.y);
            if (computeSlot == null)
                throw new DAExecuteExcetion(this, "OriginSlot is null");
            // The effect type must match exactly, so only a MapSlotEffect_Portal effect itself is
            // refused.
            if (computeSlot.slotEffect.GetType() == typeof(MapSlotEffect_Portal))
            {
                throw new DAExecuteExcetion(this, "OriginSlot is portal");
            }

            //生成真正的npc对象并完成初始化
            realNPC = originNPC.Clone();
            realNPC.ownerPlayer = ownerPlayer;
            realNPC.level = level;
            realNPC.init();

            // Any code not counted as general success aborts, and the code is included in the
            // exception message.
            var result = dataModel.AddNewNPC(slotCoord.x, slotCoord.y, realNPC);
            if (!result.IsGeneralSuccsess())
            {
                throw new DAExecuteExcetion(this, "ResultCode = " + result);
            }
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[slot = ({0},{1}), npc = {2}]", slotCoord.x, slotCoord.y, originNPC);
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            var ret = new List<BattleHistory>();
            var History = new BattleHistory
            {
                receiverIndex = ownerIndex,
                showReceiver = false,
                slot_x = slotCoord.x,
                slot_y = slotCoord.y,
                showSlot = true,
                DAname = GetType().Name
            };
            ret.Add(History);
            return ret;
        }
    }
}
