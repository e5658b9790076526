/*
 * Player input for buying a card. CheckAction confirms it is this player's turn, that the current
 * player exists and can control a character, and then asks the player whether a card can be drawn,
 * keeping that card. ExecuteAction, once the base checks succeed, only enqueues a BuyCardDA for
 * the player. getRecord stores the player index and, when a card was found, its id and cost.
 * AbsorbRecord restores only the player index.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Core.Libraries;
using ProtoBuf;

namespace FenleLin {
    ///<summary>
    /// 玩家直接购买卡牌
    ///</summary>
    [ProtoContract]
    public class BuyCardPIAction : PlayerInputActionBase {
        PlayerBase player;
        /// <summary>
        /// Filled through the out parameter of isAbleToDrawCard in CheckAction. The log and
        /// getRecord read it, so they show a card only after a check on this instance.
        /// </summary>
        AbstractRichCardBase nextCard;

        BuyCardPIAction() { }

        public BuyCardPIAction(int playerIndex) : base(playerIndex) {
            this.playerIndex = playerIndex;
        }

        public override bool requirePlayerIndex {
            get {
                return true;
            }
        }

        public override GameOPResultCode CheckAction(BattleController controller) {
            int thisPlayerIndex = controller.dataModel.currentPlayerIndex;
            if (this.playerIndex != thisPlayerIndex) {
                return GameOPResultCode.Battle_NotThisPlayersTurn;
            }
            player = controller.dataModel.getCurrentPlayer();
            if (player == null) {
                return GameOPResultCode.Battle_PlayerNotExist;
            }
            if (!player.GetAbleToControlChar()) {
                return GameOPResultCode.BattlePIA_CannotControlCharacter;
            }
            nextCard = null;
            // The draw check's result code is returned as is, so whatever refusal reason it gives
            // reaches the caller unchanged.
            var result = player.isAbleToDrawCard(out nextCard);
            return result;
        }

        public override GameOPResultCode ExecuteAction(BattleController controller) {
            var generalResult = base.ExecuteAction(controller);
            // A failed general result returns before anything is queued, so no BuyCardDA is
            // created.
            if (!generalResult.IsGeneralSuccsess()) {
                return generalResult;
            }
            var cardDa = new BuyCardDA(playerIndex, true);
            controller.EnqueueDisplayAction(cardDa);

            return GameOPResultCode.Success;
        }

        public override string GetPIALog() {
            String cardStr;
            try {
                cardStr = string.Format("[player = {0}, NextCard = {1}", playerIndex, this.nextCard);
            } catch (Exception e) {
                cardStr = "BuyCardPIAction log Error";
            }
            return base.GetPIALog() + cardStr;
        }

        public override BattleRecordPIADBEntity getRecord() {
            var PIARecord = base.getRecord();
            PIARecord.intParam1 = playerIndex;

            // Without a card, intParam2 and intParam3 keep whatever the base record set.
            if (nextCard != null) {
                PIARecord.intParam2 = nextCard.cardBaseExcel.id;
                PIARecord.intParam3 = nextCard.GetCost();
            }

            return PIARecord;
        }

        public override void AbsorbRecord(BattleRecordPIADBEntity record) {
            base.AbsorbRecord(record);
            playerIndex = record.intParam1;
        }
    }
}
