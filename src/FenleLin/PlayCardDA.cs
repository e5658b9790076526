/*
 * Resolves a played card for a player. It removes the card from hand or slot deck, marks it
 * discarded by play, and charges mana for hand cards when the game definition says so. It then
 * records mission progress and usage logs. The history entry shows the caster, the card and the
 * input's target slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class PlayCardDA : DisplayActionBase
    {
        public PlayCardDA(UsingCardInput input, AbstractRichCardBase playCard)
        {
            this.input = input;
            this.playerIndex = input.casterIndex;
            this.playCard = playCard;
        }

        public UsingCardInput input;
        public AbstractRichCardBase playCard;

        public int playerIndex = -1;

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            PlayerBase casterPlayer = dataModel.players[playerIndex];


            // Hand cards are discarded by their control index. A card not from the deck is taken
            // from the top of the slot deck, so the played card is expected to be that top card.
            AbstractRichCardBase discardedCard = playCard.isFromDeck
                ? casterPlayer.DiscardOneCard_HandsToDiscard(playCard.controlIndex)
                : casterPlayer.LoseOneCardFromSlotDeckTop();
            discardedCard.cardEnterDiscardReason = ECardEnterDiscardReason.Play;

            if (GameDefinitions.Instance.MANA_COST_AT_PLAY_CARD)
            {
                // Cost Mana

                if (playCard.isFromDeck)
                {
                    // The cost comes from the discarded card's level data and is charged only for
                    // deck cards; slot-deck cards cost nothing even with charging on.
                    casterPlayer.ModifyMana(-1 * discardedCard.cardLevelExcel.manaCost);
                    dataModel.Log(ELogType.PointsSpent, playerIndex, discardedCard.cardLevelExcel.manaCost);
                }
            }
            //mision
            dataModel.AddMissionProgress(playerIndex, EMissionRuleType.UseCard_Any, 1, "None");
            dataModel.AddMissionProgress(playerIndex, EMissionRuleType.UseCard_WithRarity, 1, discardedCard.cardBaseExcel.rarityType.ToString());

            dataModel.Log(ELogType.CardsUsed, playerIndex, 1);

        }


        public override string GetDALog()
        {
            string tempDALog;
            // Formatting is wrapped, so a failure such as a null card yields a fixed message
            // instead of throwing out of logging.
            try
            {
                tempDALog = string.Format("[player = {0}, card = {1}]", this.playerIndex, this.playCard.ToString());
            }
            catch
            {
                tempDALog = "PlayCardDA Log Error";
            }
            return base.GetDALog()
                + tempDALog;
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> tempHisory = new List<BattleHistory>();
            BattleHistory tempBattleHisory = new BattleHistory
            {
                showCaster = true,
                use_card = playCard,
                casterIndex = playerIndex,
                slot_x = input.targetSlot.x,
                slot_y = input.targetSlot.y,
                DAname = this.GetType().Name,
            };
            tempHisory.Add(tempBattleHisory);
            return tempHisory;
        }
    }
}
