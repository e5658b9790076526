/*
 * Gives a player a new card, built from the card table by id and level, and places it into the
 * player's slot deck. PrepareSubActions builds a throwaway card of the same kind so the player's
 * buffs can add extra actions for it, and it queues a loss of the slot deck's bottom card when
 * that deck is full. Execute builds the card again and puts a clone into the slot deck; the
 * unplaced original stays in card for the log and history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;

namespace FenleLin
{
    public class GainOneCardDA : DisplayActionBase
    {
        public GainOneCardDA(int playerIndex, int gainCardId, ECardGetType cardGetType)
        {
            this.playerIndex = playerIndex;
            this.gainCardId = gainCardId;
            this.cardGetType = cardGetType;
        }

        /// <summary>
        /// Only this constructor sets targetIndex; with the others it stays -1, and GetDAHistorys
        /// reports that as the receiver. The argument order differs from the third constructor,
        /// which takes gainCardId before cardLevel.
        /// </summary>
        public GainOneCardDA(int playerIndex, int targetIndex, int cardLevel, int gainCardId, ECardGetType cardGetType)
        {
            this.playerIndex = playerIndex;
            this.targetIndex = targetIndex;
            this.cardLevel = cardLevel;
            this.gainCardId = gainCardId;
            this.cardGetType = cardGetType;
        }

        public GainOneCardDA(int playerIndex, int gainCardId, int cardLevel, ECardGetType cardGetType)
        {
            this.playerIndex = playerIndex;
            this.gainCardId = gainCardId;
            this.cardLevel = cardLevel;
            this.cardGetType = cardGetType;
        }

        public int gainCardId;
        public ECardGetType cardGetType;
        public int playerIndex = -1;
        public int targetIndex = -1;

        public int cardLevel = 1;

        public AbstractRichCardBase card;



        public bool isSlotDeckFull = false;

        protected override void PrepareSubActions(BattleModel dataModel)
        {
            base.PrepareSubActions(dataModel);

            PlayerBase player = dataModel.players[playerIndex];

            BaseCardExcelEntity cardExcel = BaseCardExcelManager.Instance.GetDataByID(gainCardId);
            // An unknown card id adds no sub-actions, and Execute returns early for the same case.
            if (cardExcel == null)
            {
                return;
            }
            AbstractRichCardBase tempCard = CardDataParser.Instance.GetCardClassByName(cardExcel.cardFunctionID);

            tempCard.cardBaseExcel = cardExcel;
            tempCard.initWithLevel(cardLevel);

            tempCard.cardGetType = cardGetType;
            tempCard.isFromDeck = false;

            List<DisplayActionBase> additionalActions = new List<DisplayActionBase>();
            additionalActions.AddRange(player.buffCarrier.OnGetAdditionCard(tempCard, dataModel));
            if (player.IsSlotDeckFull())
            {
                // Passing true, true selects the slot-deck-bottom path of LoseCardDA, which does
                // not read the index 0.
                additionalActions.Add(new LoseCardDA(player.playerIndex, 0, true, true));
            }
            foreach (var newDa in additionalActions)
            {
                this.subActions.Add(newDa);
            }
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            // This is reset on every run, so the flag records only whether the slot deck was full
            // before this insertion.
            isSlotDeckFull = false;
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            BaseCardExcelEntity cardExcel = BaseCardExcelManager.Instance.GetDataByID(gainCardId);
            if (cardExcel == null)
            {
                // Returns without setting card, so the log and history show whatever card held
                // before.
                return;
            }
            PlayerBase player = dataModel.players[playerIndex];
            if (player.IsSlotDeckFull())
            {
                isSlotDeckFull = true;
            }
            //card
            card = CardDataParser.Instance.GetCardClassByName(cardExcel.cardFunctionID);

            card.cardBaseExcel = cardExcel;

            card.initWithLevel(cardLevel);
            card.cardGetType = cardGetType;

            card.isFromDeck = false;
            AbstractRichCardBase cloneCard = card.Clone();

            // The deck receives a clone. The discard reason is then set on the instance that
            // InsertOneCardIntoSlotDeck returns.
            cloneCard = player.InsertOneCardIntoSlotDeck(cloneCard);
            cloneCard.cardEnterDiscardReason = ECardEnterDiscardReason.None;
        }

        public override string GetDALog()
        {
            return base.GetDALog()
                + string.Format("[player = {0}, Card = {1}]", this.playerIndex, this.card);
        }
        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> tempHisory = new List<BattleHistory>();
            BattleHistory tempBattleHisory = new BattleHistory
            {
                receiverIndex = targetIndex,
                showReceiver = true,
                get_card = card,
                specialCase = cardGetType.ToString(),
                DAname = this.GetType().Name,
            };
            tempHisory.Add(tempBattleHisory);
            return tempHisory;
        }
    }
}
