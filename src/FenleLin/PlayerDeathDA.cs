/*
 * Marks one player dead and takes them off the board, keeping the slot they stood on in deathSlot.
 */
using System;

namespace FenleLin
{
    public class PlayerDeathDA : DisplayActionBase
    {
        public int playerIndex;
        public MapGridSlot deathSlot;

        public PlayerDeathDA(int playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            PlayerBase player = dataModel.getPlayer(playerIndex);

            player.status = EPlayerStatus.Death;
            // Must be read before currentSlot is cleared; deathSlot stays null until Execute runs.
            deathSlot = player.currentSlot;
            player.currentSlot = null;
        }
    }
}
