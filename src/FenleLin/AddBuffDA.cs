/*
 * Adds a copy of a template buff to one player's buff carrier under a given id, and reports that
 * player as the receiver in the battle history. Execute validates the index, clones the buff,
 * stores it in the carrier's dictionary, then initialises it with the carrier and id. GetDALog
 * also folds in the logs of any sub-actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class AddBuffDA : DisplayActionBase
    {
        public AddBuffDA(int playerIndex, int buffId, AbilityBuffBase buff)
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
            PlayerBase player = dataModel.getPlayer(playerIndex);
            // Because of the clone, the stored template is never the instance placed on the
            // player.
            AbilityBuffBase addBuff = buff.Clone();
            // Dictionary.Add throws if the player already holds a buff with this id. Init runs
            // only after the buff is in the dictionary.
            player.buffCarrier.buffDictionary.Add(buffId, addBuff);
            addBuff.Init(player.buffCarrier, buffId);
        }

        public override string GetDALog()
        {
            string subdalog = string.Empty;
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

        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> tempHisory = new List<BattleHistory>();
            BattleHistory tempBattleHisory = new BattleHistory
            {
                receiverIndex = playerIndex,
                showReceiver = true,
                DAname = this.GetType().Name,
            };
            tempHisory.Add(tempBattleHisory);
            return tempHisory;
        }
    }
}
