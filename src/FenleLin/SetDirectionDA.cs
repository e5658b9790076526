/*
 * Sets a player's facing direction and can flip the player's clock direction. Execute checks the
 * player index range, assigns direction, and when isClockwise is set swaps Clockwise and
 * Counterclockwise in currentClockDirection. Only skill-driven changes produce a history entry.
 */
using Dorvimex.Core.Libraries;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class SetDirectionDA : DisplayActionBase
    {
        public int playerIndex;
        public bool isSkill;
        public bool isClockwise;
        public EDirection direction = EDirection.Middle;

        public SetDirectionDA(int playerIndex, EDirection direction, bool isSkill = false, bool isClockwise = false)
        {
            this.playerIndex = playerIndex;
            this.direction = direction;
            this.isSkill = isSkill;
            this.isClockwise = isClockwise;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);

            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase currentPlayer = dataModel.getPlayer(playerIndex);
            currentPlayer.currentDirection = direction;
            // isClockwise toggles rather than sets: Clockwise becomes Counterclockwise and the
            // reverse. Any other current value is left as it is, and only a warning is logged.
            if (isClockwise)
            {
                switch (currentPlayer.currentClockDirection)
                {
                    case EDirection.Clockwise:
                        currentPlayer.currentClockDirection = EDirection.Counterclockwise;
                        break;
                    case EDirection.Counterclockwise:
                        currentPlayer.currentClockDirection = EDirection.Clockwise;
                        break;
                    default:
                        DorvimexLogger.LogWarning("Something Wrong in Direction");
                        break;
                }
            }
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[player = {0}, direction = {1}]", playerIndex, direction);
        }

        /// <summary>
        /// When isSkill is false this returns null rather than an empty list, so the caller
        /// receives null.
        /// </summary>
        public override List<BattleHistory> GetDAHistorys()
        {
            if (isSkill)
            {
                var ret = new List<BattleHistory>();
                var History = new BattleHistory
                {
                    receiverIndex = playerIndex,
                    showReceiver = true,
                    DAname = GetType().Name
                };
                ret.Add(History);
                return ret;
            }
            else
            {
                return null;
            }
        }
    }
}
