/*
 * Records that a player stays on a map slot. Execute runs only the base step and changes no model
 * state. The single history entry shows the player as caster together with the slot coordinates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class StayAtSlotDA : DisplayActionBase
    {
        public int playerIndex;
        /// <summary>
        /// Read by both GetDALog and GetDAHistorys; its x and y go straight into the history's
        /// slot_x and slot_y.
        /// </summary>
        public MapSlotCoordinate atSlot;

        public StayAtSlotDA(int playerIndex, MapSlotCoordinate atSlot)
        {
            this.playerIndex = playerIndex;
            this.atSlot = atSlot;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[player = {0}, slot = ({1},{2})]", playerIndex, atSlot.x, atSlot.y);
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            var ret = new List<BattleHistory>();
            var History = new BattleHistory
            {
                showCaster = true,
                casterIndex = playerIndex,
                slot_x = atSlot.x,
                slot_y = atSlot.y,
                showSlot = true,
                DAname = GetType().Name
            };
            ret.Add(History);
            return ret;
        }
    }
}
