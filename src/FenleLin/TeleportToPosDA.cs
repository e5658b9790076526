/*
 * Moves a player straight to the map slot at (x, y) and sets the facing direction. Execute saves
 * the starting coordinates in nowX and nowY first. Both the log line and the history entry use
 * them, so they hold real values only after Execute has run.
 */
using Dorvimex.Core.Libraries;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FenleLin
{
    public class TeleportToPosDA : DisplayActionBase
    {
        public TeleportToPosDA(int playerIndex, int x, int y, EDirection eDirection,bool isSkill = false, bool shouldShowDest = false)
        {
            this.playerIndex = playerIndex;
            this.x = x;
            this.y = y;
            this.eDirection = eDirection;
            this.isSkill = isSkill;
            this.shouldShowDest = shouldShowDest;
        }

        public int nowX;
        public int nowY;

        public int x;
        public int y;

        public bool isSkill;

        public bool shouldShowDest;

        public int playerIndex = -1;

        /// <summary>
        /// Middle is only a field default, and the constructor always overwrites it.
        /// </summary>
        public EDirection eDirection = EDirection.Middle; 

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase player = dataModel.players[playerIndex];
            nowX = player.currentSlot.x;
            nowY = player.currentSlot.y;
            // An unknown destination throws after the start position is saved but before the
            // player moves, so the player stays where they were.
            MapGridSlot tempSlot = dataModel.mapData.getSlot(x, y);
            if (tempSlot == null)
            {
                throw new DAExecuteExcetion(this, "Position is Null");
            }
            player.currentSlot = tempSlot;

            player.currentDirection = eDirection; 
        }

        public override string GetDALog()
        {
            return base.GetDALog()
                + string.Format("[player = {0}, from ({1},{2}) to ({3},{4})]", this.playerIndex, nowX, nowY, this.x, this.y);
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> tempHisory = new List<BattleHistory>();
            BattleHistory tempBattleHisory = null;
            // Skill teleports return an empty list, not null, so they add no history entry.
            // Otherwise the entry's slot is the starting position, not the destination.
            if (!isSkill)
            {
                tempBattleHisory = new BattleHistory
                {
                    receiverIndex = playerIndex,
                    slot_x = nowX,
                    slot_y = nowY,
                    showReceiver = true,
                    DAname = this.GetType().Name,
                };
                tempHisory.Add(tempBattleHisory);
            }
            return tempHisory;
        }
    }
}
