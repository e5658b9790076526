/*
 * Validates and plays one card for the current player, taken either from the hand or from the top
 * of the slot deck, depending on useCardInput.isFromDeck. CheckAction caches the caster and the
 * card, and ExecuteAction and getRecord dereference that cached card, so the check must have
 * assigned it on this instance first. DetermineRandomValue runs the check and then attaches as
 * many random doubles as the card requests to useCardInput. ExecuteAction builds a cut-in followed
 * by the card's own display actions, may insert a draw, queues the list, and hands the turn on if
 * the caster died. Records hold the player index, the card id and the input string.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class UseCardPIAction : PlayerInputActionBase
    {
        [ProtoMember(30)]
        public UsingCardInput useCardInput;
        PlayerBase caster;
        AbstractRichCardBase targetCard;
        UseCardPIAction() { }

        public UseCardPIAction(int playerIndex, UsingCardInput useCardInput) : base(playerIndex)
        {
            this.useCardInput = useCardInput;
        }
        public override bool requirePlayerIndex => true;

        public override void DetermineRandomValue(BattleController controller)
        {
            base.DetermineRandomValue(controller);
            this.CheckAction(controller);
            if (this.targetCard != null)
            {
                int rndCount = targetCard.getRandomRequireCount();
                if (rndCount > 0)
                {
                    useCardInput.randomValues = new List<double>();
                    for (int l = 0; l < rndCount; l++)
                    {
                        useCardInput.randomValues.Add(RandomGenerator.nextDouble(0d, 1d));
                    }
                }
            }
        }

        public override Dorvimex.Game.Utilities.GameOPResultCode CheckAction(BattleController controller)
        {
            int playerTurnInsControllerArray = controller.dataModel.currentPlayerIndex;
            if (this.playerIndex != playerTurnInsControllerArray)
            {
                return Dorvimex.Game.Utilities.GameOPResultCode.Battle_NotThisPlayersTurn;
            }

            this.caster = controller.dataModel.getCurrentPlayer();
            if (this.caster == null)
            {
                return Dorvimex.Game.Utilities.GameOPResultCode.Battle_PlayerNotExist;
            }
            if (!caster.GetAbleToControlChar())
                return GameOPResultCode.BattlePIA_CannotControlCharacter;
            // For a hand play, the index must name a card in the caster's card control, and that
            // card must currently be in the hand.
            if (useCardInput.isFromDeck)
            {
                if (!caster.cardControl.allCards.ContainsKey(useCardInput.cardIndex))
                {
                    return Dorvimex.Game.Utilities.GameOPResultCode.Battle_CardDoesNotExist;
                }

                this.targetCard = caster.cardControl.allCards[useCardInput.cardIndex];
                if (this.targetCard.controllStatus != ECardControllStatus.Hands)
                {
                    return Dorvimex.Game.Utilities.GameOPResultCode.Battle_CardIsNotInHands;
                }
            }
            else
            {
                // For a slot-deck play, only the top card may be used, matched by its
                // controlIndex, and it must still be in the slot deck.
                if (caster.GetSlotDeckFirstCard() == null)
                {
                    return Dorvimex.Game.Utilities.GameOPResultCode.BattleCard_CardIsNotInSlotDeck;
                }
                if (caster.GetSlotDeckFirstCard().controlIndex != useCardInput.cardIndex)
                {
                    return Dorvimex.Game.Utilities.GameOPResultCode.BattleCard_CardIsNotOnTheTopOfTheSlotDeck;
                }
                this.targetCard = caster.slotDeck.allCards[useCardInput.cardIndex];
                if (this.targetCard.controllStatus != ECardControllStatus.InSlotDeck)
                {
                    return Dorvimex.Game.Utilities.GameOPResultCode.BattleCard_CardIsNotInSlotDeck;
                }
            }

            // Card-specific validation runs only after the checks on where the card sits have
            // passed.
            GameOPResultCode checkResult =  this.targetCard.checkUsing(controller, useCardInput);
            if (!checkResult.IsGeneralSuccsess())
            {
                return checkResult;
            }
            return Dorvimex.Game.Utilities.GameOPResultCode.Success;
        }
        

        public override Dorvimex.Game.Utilities.GameOPResultCode ExecuteAction(BattleController controller)
        {
            var result = base.ExecuteAction(controller);
            if (!result.IsGeneralSuccsess())
                return result;
            //Execute card effects
                List<DisplayActionBase> displayActions = new List<DisplayActionBase>();

                // Secret cards get their own cut-in type and every other card gets the ordinary
                // card cut-in; either way the cut-in comes first in the list.
                if (targetCard.cardBaseExcel.cardFuncType == ECardFuncType.Secret)
                {
                    CutInDA cutInSecretCard = new CutInDA(ECutInType.SecretCard, this.targetCard.cardBaseExcel.ID.ToString(), caster.playerIndex, caster.playerIndex, 1);
                    displayActions.Add(cutInSecretCard);
                }
                else
                {
                    CutInDA cutInCard = new CutInDA(ECutInType.Card, this.targetCard.cardBaseExcel.ID.ToString(), caster.playerIndex, caster.playerIndex, 1);
                    displayActions.Add(cutInCard);
                }
                //Execute using card
                displayActions.AddRange(targetCard.useThisCard(controller, useCardInput));

            // Reads targetCard.isFromDeck, the card's own flag, not the useCardInput.isFromDeck
            // flag used during validation.
            if (GameDefinitions.Instance.DRAW_ONE_CARD_AFTER_PLAY_ONE && targetCard.isFromDeck)
            {
                // The draw goes right after the last non-interrupt action: for the list [cut-in,
                // A, B] where only B is an interrupt, FindLastIndex gives 1 and the draw lands at
                // index 2, before B; if every action were an interrupt, the result would be -1 and
                // the draw would go first.
                displayActions.Insert(displayActions.FindLastIndex(da => !da.isInterruptAction) + 1, new BuyCardDA(caster.playerIndex, true));
            }

            bool anyDisplayActionExecuted = controller.EnqueueDisplayActionList(displayActions);
            if (anyDisplayActionExecuted)
            {
                PlayerBase currentturnPlayer = controller.dataModel.getPlayer(playerIndex);
                // A caster killed by the card's effects hands the turn on at once.
                if (currentturnPlayer.status == EPlayerStatus.Death)
                {
                    //玩家死亡移交turn
                    controller.MainSequence_GeneralChangeTurn(currentturnPlayer);
                }
            }
            return result;
        }

        public override string GetPIALog()
        {
            return base.GetPIALog() + this.useCardInput.ToString();
        }

        public override Dorvimex.Game.EntityData.BattleRecordPIADBEntity getRecord()
        {
            var entity = base.getRecord();
            entity.intParam1 = playerIndex;
            entity.intParam2 = this.targetCard.cardBaseExcel.id;
            entity.otherParam1 = this.useCardInput.ToRecordString();
            return entity;
        }

        /// <summary>
        /// targetCard is not restored here, so CheckAction must run again before getRecord or
        /// ExecuteAction.
        /// </summary>
        public override void AbsorbRecord(Dorvimex.Game.EntityData.BattleRecordPIADBEntity record)
        {
            base.AbsorbRecord(record);
            this.playerIndex = record.intParam1;
            this.useCardInput = new UsingCardInput();
            this.useCardInput.AbsorbReocrdString(record.otherParam1);
        }
    }
}
