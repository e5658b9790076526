/*
 * Applies a dice roll for the current player. Execute throws unless playerIndex is in range and is
 * the current player. It takes at most one queued dice buff into diceBuff and sets remaining steps
 * to diceValue.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class RollDiceDA : DisplayActionBase
    {
        public int playerIndex;
        public int diceValue;
        public bool isLockByBuff;
        public DiceBuff diceBuff;

        public RollDiceDA(int playerIndex, int diceValue, bool isLockByBuff)
        {
            this.playerIndex = playerIndex;
            this.diceValue = diceValue;
            this.isLockByBuff = isLockByBuff;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            if (dataModel.currentPlayerIndex != playerIndex)
            {
                throw new DAExecuteExcetion(this, "Not this player's turn");
            }

            PlayerBase player = dataModel.players[dataModel.currentPlayerIndex];

            // Reset first so diceBuff is null when the queue is empty; the buff is stored but does
            // not change diceValue here.
            diceBuff = null;
            if (player.diceBuffQueue.Count > 0)
            {
                diceBuff = player.diceBuffQueue.Dequeue();
            }

            // Overwrites rather than adds, so steps left from before the roll are discarded;
            // isLockByBuff is not read here.
            player.remainStep = diceValue;
        }


        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[DiceValue = {0}]", this.diceValue);
        }
    }
}
