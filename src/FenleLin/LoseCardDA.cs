/*
 * Removes one card from a player and tags it with the Others discard reason. The two flags pick
 * the source: slot deck top, slot deck bottom, or a hand card chosen by targetCardIndex. The
 * removed card is kept in loseCardRuntime for the log.
 */
using System;
using System.Linq;

namespace FenleLin
{
    public class LoseCardDA : DisplayActionBase
    {
        public LoseCardDA(int playerIndex, int targetCardIndex, bool isFromSlotDeck = false, bool isFromBottom = false)
        {
            this.playerIndex = playerIndex;
            this.targetCardIndex = targetCardIndex;
            this.isFromSlotDeck = isFromSlotDeck;
            this.isFromBottom = isFromBottom;
        }

        public AbstractRichCardBase loseCardRuntime;

        public bool isFromSlotDeck;

        public bool isFromBottom = false;

        public int playerIndex = -1;

        public int targetCardIndex = -1;

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase player = dataModel.getPlayer(playerIndex);
            // targetCardIndex matters only on the hand path. Both slot-deck paths ignore it, which
            // is why GainOneCardDA can pass 0.
            if (isFromSlotDeck)
            {
                if (!isFromBottom)
                {
                    loseCardRuntime = player.LoseOneCardFromSlotDeckTop();
                }
                else
                {
                    loseCardRuntime = player.LoseOneCardFromSlotDeckBottom();
                }
            }
            else
            {
                loseCardRuntime = player.DiscardOneCard_HandsToDiscard(targetCardIndex);
            }
            // Runs after whichever removal took place, so the reason applies to the card that path
            // returned.
            loseCardRuntime.cardEnterDiscardReason = ECardEnterDiscardReason.Others;
        }

        public override string GetDALog()
        {
            return base.GetDALog()
                + string.Format("[player = {0}, card = {1}]", this.playerIndex, this.loseCardRuntime);
        }
    }
}
