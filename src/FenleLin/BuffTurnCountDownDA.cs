/*
 * Advances the turn countdown of one buff a player holds, looked up by its id in the player's buff
 * carrier. The optional buff passed to the constructor is only stored; Execute works on the
 * carrier's own instance.
 */
using System;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class BuffTurnCountDownDA : DisplayActionBase
    {
        public BuffTurnCountDownDA(int playerIndex, int buffId, AbilityBuffBase buff = null)
        {
            this.playerIndex = playerIndex;
            this.buffId = buffId;
            this.buff = buff;
        }

        public bool isRemovedBuff = false;
        public AbilityBuffBase buff;

        public int playerIndex = -1;
        public int buffId = -1;
        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);

            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase player = dataModel.players[playerIndex];
            // A missing id is logged and skipped rather than thrown, so the action still completes
            // when the player no longer holds that id.
            if (player.buffCarrier.buffDictionary.ContainsKey(buffId))
            {
                AbilityBuffBase targetBuff = player.buffCarrier.buffDictionary[buffId];
                targetBuff.TurnCountDown();
            }
            else
            {
                DorvimexLogger.LogError("playerIndex:" + playerIndex + " ,buffId:" + buffId);
            }
        }
        public override string GetDALog()
        {
            return base.GetDALog()
                + string.Format("[player = {0}, buffID = {1}]", this.playerIndex, this.buffId);
        }
    }
}
