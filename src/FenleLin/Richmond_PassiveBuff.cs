/*
 * A character passive that, at the start of each of its owner's turns, grants a set card (param2).
 * It does so only while the owner's life is at or below a percentage (param1) of the character's
 * life stat.
 */
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class Richmond_PassiveBuff : CharacterPassiveBuffBase
    {
        private int lifeBelowRatio;
        private int lifeBelow;
        private int cardId;


        public Richmond_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            this.lifeBelowRatio = (int)cardLevel.param1;
            this.cardId = (int)cardLevel.param2;
        }

        /// <summary>
        /// This must run before turns start: until it does, lifeBelow is 0 and only a life of 0 or
        /// less triggers the grant.
        /// </summary>
        public override void PassCharacterData(CharacterCard card)
        {
            // Example: a life of 800 and a ratio of 25 give 200; the result is truncated to int.
            this.lifeBelow = (int)(card.charCardLevel.Life * lifeBelowRatio/100f);
        }

        public override List<DisplayActionBase> OnTurnStart( BattleModel model)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();

            if (this.buffCarrier.ownerPlayer.currentLife <= lifeBelow)
            {
                // One card is granted per qualifying turn start, tagged as a skill gain.
                actions.Add(new GainOneCardDA(buffCarrier.ownerPlayer.playerIndex, cardId, ECardGetType.Skill)); 
            }
            return actions;
        }
    }
}
