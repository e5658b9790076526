/*
 * Sells one of a player's cards and tags it with the Sell discard reason. The card comes from
 * hand, by its key in the card control, or from the top of the slot deck. For hand cards,
 * PrepareSubActions validates the card, collects the buffs' discard reactions and adds a mana gain
 * equal to the card's sell value. A slot-deck sale queues no sub-actions, so it yields no mana
 * here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class SellCardDA : DisplayActionBase
    {
        public SellCardDA(int playerIndex, int sellCardIndex, bool isFromSlotDeck)
        {
            this.playerIndex = playerIndex;
            this.sellCardIndex = sellCardIndex;
            this.isFromSlotDeck = isFromSlotDeck;
        }

        public int playerIndex = -1;
        public int sellCardIndex;
        public bool isFromSlotDeck;

        protected override void PrepareSubActions(BattleModel dataModel)
        {
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase casterPlayer = dataModel.players[playerIndex];
            if (!isFromSlotDeck)
            {
                // A hand sale must name a card that exists and is currently in hand; either
                // failure throws before any sub-action is queued.
                if (!casterPlayer.cardControl.allCards.ContainsKey(sellCardIndex))
                {
                    throw new DAExecuteExcetion(this, "Card not exist");
                }
                AbstractRichCardBase sellCard = casterPlayer.cardControl.allCards[sellCardIndex];
                if (sellCard.controllStatus != ECardControllStatus.Hands)
                {
                    throw new DAExecuteExcetion(this, "Discard not in hand");
                }

                List<DisplayActionBase> tempCardHandsActions = casterPlayer.buffCarrier.OnDiscard(sellCard);
                if (tempCardHandsActions != null)
                {
                    this.subActions.AddRange(tempCardHandsActions);
                }

                // Added after the buff reactions, so the mana gain comes after them in the
                // sub-action list.
                this.subActions.Add(new ModifyManaDA(casterPlayer.playerIndex, sellCard.GetSellValue(), EModifyManaSourceType.SellCard));
            }
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase casterPlayer = dataModel.players[playerIndex];
            // sellCardIndex is ignored on the slot-deck path, which always takes the top card.
            AbstractRichCardBase sellCard = isFromSlotDeck ? casterPlayer.LoseOneCardFromSlotDeckTop() : casterPlayer.DiscardOneCard_HandsToDiscard(sellCardIndex);
            sellCard.cardEnterDiscardReason = ECardEnterDiscardReason.Sell;
        }

        public override string GetDALog()
        {
            return base.GetDALog()
                + string.Format("[player = {0}, card control Index = {1}]", this.playerIndex, this.sellCardIndex);
        }
    }
}
