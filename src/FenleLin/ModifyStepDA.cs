/*
 * Sets or shifts one player's remaining steps and records a history entry with that player as
 * receiver and the caster hidden.
 */
using System;
using System.Collections.Generic;

namespace FenleLin
{
    public class ModifyStepDA : DisplayActionBase
    {
        public int step;
        public bool offsetOrSet;
        public int playerIndex = -1;

        public ModifyStepDA(int playerIndex, int step, bool offsetOrSet)
        {
            this.playerIndex = playerIndex;
            this.step = step;
            this.offsetOrSet = offsetOrSet;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            var player = dataModel.getPlayer(playerIndex);

            // This null check on getPlayer's result is the only player index validation in this
            // action.
            if (player == null)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            if (offsetOrSet == true)
            {
                player.remainStep += step;
            }
            else
            {
                player.remainStep = step;
            }
            // Clamped after either branch: with 3 steps left, an offset of -5 gives -2, which is
            // stored as 0; setting -1 also stores 0.
            player.remainStep = Math.Max(0, player.remainStep);
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[player = {0}, step = {1}]", playerIndex, step);
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> newHistorys = new List<BattleHistory>();
            BattleHistory tmpBattleHistory = new BattleHistory();
            // The entry carries no amount; GetDALog shows the requested step, not the resulting
            // remainStep.
            tmpBattleHistory.receiverIndex = playerIndex;
            tmpBattleHistory.showCaster = false;
            tmpBattleHistory.DAname = GetType().Name;
            newHistorys.Add(tmpBattleHistory);

            return (newHistorys);
        }
    }
}
