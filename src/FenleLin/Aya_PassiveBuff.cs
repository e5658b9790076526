/*
 * Grants a skill card each time the character has lost a set share of its max life.
 * PassCharacterData turns the param1 percentage into an HP threshold. OnTakeDamage adds up final
 * damage and emits a GainOneCardDA for the card id in param2 whenever the running total reaches
 * that threshold.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class Aya_PassiveBuff : CharacterPassiveBuffBase
    {
        int rememberLostHP;
        int lostLifeRatio;
        int lostLife;
        int cardID;
        public Aya_PassiveBuff(Dorvimex.Game.Entity.CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            lostLifeRatio = (int)cardLevel.param1;
            cardID = (int)cardLevel.param2;
        }

        public override void PassCharacterData(CharacterCard card)
        {
            lostLife = (int)(card.charCardLevel.Life * lostLifeRatio / 100f);
        }

        public override List<DisplayActionBase> OnTakeDamage(PlayerBase player, DamageData damage, BattleModel model)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            // Example: Life 1000 and param1 20 give a threshold of 200. A 450 hit yields one card
            // and carries 250 forward, so the next hit of any size yields another card.
            rememberLostHP += damage.getFinalValue();
            if (rememberLostHP >= lostLife)
            {
                GainOneCardDA gainCardDA = new GainOneCardDA(player.playerIndex, cardID, ECardGetType.Skill);
                rememberLostHP -= lostLife;
                daList.Add(gainCardDA);
            }
            return daList;
        }
    }
}
