/*
 * Checks its player index against the model's player list and throws DAExecuteExcetion when it is
 * out of range; beyond the base execution it changes no state of its own.
 */
using System;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class AwakeBuffDA : DisplayActionBase
    {
        public AwakeBuffDA(int playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public int playerIndex = -1;
        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);

            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase casterPlayer = dataModel.players[dataModel.currentPlayerIndex];
        }
    }
}
