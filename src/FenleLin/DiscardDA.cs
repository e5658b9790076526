/*
 * Discards one card for a player: either a hand card by its control index or the top card of the
 * slot deck. It is an interrupt action, and it puts the model into the AcceptDiscard state before
 * moving the card.
 */
using System;
using System.Linq;


namespace FenleLin
{
    /// <summary>
    /// 请求弃卡。指定角色弃卡
    /// </summary>
    public class DiscardDA : DisplayActionBase
    {
        public DiscardDA(int casterIndex, int targetCardIndex, bool isFromSlotDeck)
        {
            this.casterIndex = casterIndex;
            this.targetCardIndex = targetCardIndex;
            this.isFromSlotDeck = isFromSlotDeck;
        }

        public bool isFromSlotDeck;
        public int casterIndex = -1;

        public int targetIndex = -1;

        public int targetCardIndex = -1;



        public AbstractRichCardBase sellCard;
        public override bool isInterruptAction
        {
            get
            {
                return true;
            }
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (casterIndex < 0 || casterIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase casterPlayer = dataModel.getPlayer(casterIndex);
            dataModel.modelState = EBattleModelState.AcceptDiscard;
            if (!isFromSlotDeck)
            {
                casterPlayer.DiscardOneCard_HandsToDiscard(targetCardIndex);
            }
            else
            {
                // The slot-deck path ignores targetCardIndex and always takes the top card. The
                // removed card gets no discard reason here.
                casterPlayer.LoseOneCardFromSlotDeckTop();
            }
        }
    }
}
