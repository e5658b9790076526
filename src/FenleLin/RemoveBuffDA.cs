/*
 * Holds two actions that strip buffs from a player. RemoveBuffDA removes one buff by id through
 * the buff carrier, throws if the id is absent, and keeps the removed buff for its log.
 * RemoveDiceBuffDA empties the player's dice-buff queue.
 */
using System;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class RemoveBuffDA : DisplayActionBase
    {
        public AbilityBuffBase buff;
        public int playerIndex = -1;
        public int buffId = -1;

        public RemoveBuffDA(int playerIndex, int buffId)
        {
            this.playerIndex = playerIndex;
            this.buffId = buffId;
        }
        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);

            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase player = dataModel.getPlayer(playerIndex);
            // Unlike BuffTurnCountDownDA, a missing id is an error here, not a logged skip.
            if (!player.buffCarrier.buffDictionary.ContainsKey(buffId))
            {
                throw new DAExecuteExcetion(this, "buffId Not exist:" + buffId);
            }
            // Captured before removal so GetDALog can still describe the buff; it stays null until
            // Execute has run.
            buff = player.buffCarrier.buffDictionary[buffId];
            player.buffCarrier.RemoveBuff(buffId);
        }



        public override string GetDALog()
        {
            return base.GetDALog()
                + string.Format("[player = {0}, buff ID = {1}, buff = {2}]", this.playerIndex, this.buffId, this.buff.ToString());
        }
    }

    public class RemoveDiceBuffDA : DisplayActionBase
    {
        public int playerIndex = -1;


        public RemoveDiceBuffDA(int playerIndex)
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

            // Clears every queued dice buff at once, including any that ApplyDiceBuffDA placed
            // there.
            player.diceBuffQueue.Clear();
        }


    }
}
