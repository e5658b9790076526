/*
 * Draws one card from a player's deck into their hand and, when the game definition charges mana
 * at draw time, deducts the card's cost. The spent amount is logged as PointsSpent in every case,
 * so a free draw or disabled charging logs 0.
 */
using System;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class BuyCardDA : DisplayActionBase
    {
        public BuyCardDA(int playerIndex, bool hasCost = true)
        {
            this.playerIndex = playerIndex;
            this.hasCost = hasCost;
        }


        public int playerIndex = -1;

        private bool hasCost = true;

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase casterPlayer = dataModel.players[playerIndex];
            // Buy one card
            AbstractRichCardBase tempCard = casterPlayer.DrawOneCard_DeckToHands();
            if (tempCard == null)
            {
                throw new DAExecuteExcetion(this, "Player has no card to buy");
            }
            // Resets the discard reason, so the drawn card carries none.
            tempCard.cardEnterDiscardReason = ECardEnterDiscardReason.None;

            int tempCostMana = 0;
            if(GameDefinitions.Instance.MANA_COST_AT_DRAW_CARD)
            {
                // When hasCost is false, the draw is free even with charging on.
                tempCostMana = hasCost ? tempCard.GetCost() : 0;
                casterPlayer.currentMana -= tempCostMana;
            }
            dataModel.Log(ELogType.PointsSpent, casterPlayer.playerIndex, tempCostMana);
        }
    }
}
