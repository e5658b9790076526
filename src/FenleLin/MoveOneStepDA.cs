/*
 * Moves one player by a single slot and spends one remaining step; neither fromSlot nor direction
 * affects Execute, and fromSlot appears only in the log.
 */
using System;
using System.Linq;

namespace FenleLin
{
    public class MoveOneStepDA : DisplayActionBase
    {
        public int playerIndex;
        public EDirection direction = EDirection.Middle;
        public MapGridSlot fromSlot;
        public MapGridSlot toSlot;

        public MoveOneStepDA(int playerIndex, EDirection direction, MapGridSlot fromSlot, MapGridSlot toSlot)
        {
            this.playerIndex = playerIndex;
            this.direction = direction;
            this.fromSlot = fromSlot;
            this.toSlot = toSlot;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            // Makes the moving player the current player as a side effect.
            dataModel.currentPlayerIndex = playerIndex;
            PlayerBase player = dataModel.players[dataModel.currentPlayerIndex];

            // Looks the slot up on the model's map by toSlot's coordinates, so the player holds
            // the map's own slot object rather than the one passed in.
            player.currentSlot = dataModel.mapData.getSlot(toSlot.x, toSlot.y);
            player.remainStep--;
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[player = {0}, From {1} to {2}]", playerIndex, fromSlot, toSlot);
        }
    }
}
