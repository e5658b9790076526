/*
 * Execute validates a player index and otherwise leaves the model unchanged; the player, buff id
 * and buff are held for logging. GetDALog appends the player, buff id, buff text and buff type,
 * followed by each sub-action's log in brackets.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System;
using System.Linq;

namespace FenleLin
{
    public class GodActiveDA : DisplayActionBase
    {
        public GodActiveDA(int playerIndex, int buffId, AbilityBuffBase buff)
        {
            this.playerIndex = playerIndex;
            this.buffId = buffId;
            this.buff = buff;

        }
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

        }


        public override string GetDALog()
        {
            string subdalog = string.Empty;
            // Checks the backing field before enumerating subActions, so an action without
            // sub-actions logs an empty subDA list.
            if (mSubActions != null)
            {
                foreach (var sda in subActions)
                {
                    subdalog += string.Format("[{0}]", sda.GetDALog());
                }
            }


            return base.GetDALog()
              + string.Format("[player = {0}, buffId = {1}, buff = {2}, buff Type = {3}]; subDA [{4}]", this.playerIndex, this.buffId, this.buff.ToString(), this.buff.BuffType, subdalog);
        }
    }
}
