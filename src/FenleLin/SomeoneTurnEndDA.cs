/*
 * Marks the end of a player's turn. After a range check, Execute sets currentPlayerIndex to the
 * given player, and on Server or Data models only it moves modelState to WaitingSystemAction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class SomeoneTurnEndDA : DisplayActionBase
    {
        public int playerIndex;

        public SomeoneTurnEndDA(int playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            // The warning logs the current index as it was before the assignment below.
            Dorvimex.Core.Libraries.DorvimexLogger.LogWarning(dataModel.currentPlayerIndex + " TurnEndDA");
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, string.Format("PlayerIndex Not exist, index={0},max={1}", playerIndex, dataModel.players.Count));
            }
            // The index is already changed when the null-player check runs, so that exception
            // leaves the new index in place.
            dataModel.currentPlayerIndex = playerIndex;
            var player = dataModel.getPlayer(playerIndex);
            if (player == null)
            {
                throw new DAExecuteExcetion(this, string.Format("Player not exist"));
            }

            // Other model types keep their current state.
            if (dataModel.modelType == EBattleModelType.Server || dataModel.modelType == EBattleModelType.Data)
            {
                dataModel.modelState = EBattleModelState.WaitingSystemAction;
            }
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[player = {0}]", playerIndex);
        }
    }
}
