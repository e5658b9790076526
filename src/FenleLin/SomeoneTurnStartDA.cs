/*
 * Starts a player's turn. After range and null checks, Execute notifies the player's active skill
 * card with the model's turnCount, makes the player current, resets the remaining time to
 * turnTime, and opens the model to input actions. It also yields one history entry with the player
 * as caster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class SomeoneTurnStartDA : DisplayActionBase
    {
        public int playerIndex;
        public float turnTime;

        public SomeoneTurnStartDA(int playerIndex, float turnTime)
        {
            this.playerIndex = playerIndex;
            this.turnTime = turnTime;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, string.Format("PlayerIndex Not exist, index={0},max={1}", playerIndex, dataModel.players.Count));
            }
            PlayerBase player = dataModel.getPlayer(playerIndex);
            if (player == null)
            {
                throw new DAExecuteExcetion(this, string.Format("Player not exist"));
            }

            // 技能开始回调
            if (player.activeSkillCard != null)
            {
                // The skill callback runs before currentPlayerIndex is switched, so at that point
                // the model still names the previous current player.
                player.activeSkillCard.OnTurnStart(dataModel.turnCount);
            }

            dataModel.currentPlayerIndex = playerIndex;
            // The timer reset is skipped when no SetRemainTime handler is attached, while
            // AcceptInputAction is set regardless.
            dataModel.SetRemainTime?.Invoke(turnTime);
            dataModel.modelState = EBattleModelState.AcceptInputAction;
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[player = {0}]", playerIndex);
        }

        public override List<BattleHistory> GetDAHistorys()
        {

            var ret = new List<BattleHistory>();
            var History = new BattleHistory
            {
                casterIndex = playerIndex,
                isAdd = false,
                DAname = GetType().Name
            };
            ret.Add(History);
            return ret;

        }
    }
}
