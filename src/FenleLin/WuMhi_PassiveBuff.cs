/*
 * A character passive that raises the attack percentage of its owner's damage by param2. The bonus
 * applies only while the owner's life is at or below param1 percent of the character's life stat.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class WuMhi_PassiveBuff : CharacterPassiveBuffBase
    {
        private int lifeBelowRatio;
        private int lifeBelow;
        private float damageIncrease;

        public WuMhi_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            this.lifeBelowRatio = (int)cardLevel.param1;
            // param2 is cast to int before being stored as a float, so any fraction is dropped.
            this.damageIncrease = (int)cardLevel.param2;
        }

        public override void PassCharacterData(CharacterCard card)
        {
            // Until this runs, lifeBelow is 0, so only a life of 0 or less gets the bonus.
            lifeBelow = (int)(card.charCardLevel.Life * lifeBelowRatio / 100f);
        }

        public override void BuffAttack(DamageData damage, PlayerBase player)
        {
            if(player.currentLife <= lifeBelow)
            {
                damage.attackPercentage += (int)damageIncrease;
            }
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            // Shows "+" followed by the bonus when the threshold is met, and "+0" otherwise.
            string value = "+" + (player.currentLife <= lifeBelow ? damageIncrease : 0);
            return string.Format(desc, value, buffName);
        }
    }
}
