/*
 * Raises the holder's defense percentage by param2 while current life is at or below param1
 * percent of max life, and shows that bonus in the buff description.
 */
using Dorvimex.Game.Entity;

using System;

namespace FenleLin
{
    public class Candy_PassiveBuff : CharacterPassiveBuffBase
    {
        private int lifeBelowRatio;
        private int lifeBelow;
        private float defenseIncrease;

        public Candy_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            lifeBelowRatio = (int)cardLevel.param1;
            defenseIncrease = (int)cardLevel.param2;
        }

        public override void PassCharacterData(CharacterCard card)
        {
            // Example: Life 1000 and param1 30 give a threshold of 300. Life exactly 300 still
            // qualifies.
            lifeBelow = (int)(card.charCardLevel.Life * lifeBelowRatio / 100f);
        }

        public override void BuffDefense(DamageData damage, PlayerBase player)
        {
            if (player.currentLife <= lifeBelow)
            {
                damage.defencePercentage += (int)defenseIncrease;
            }
        }

        /// <summary>
        /// desc gets the bonus, or "+0" when the condition is not met, as argument 0 and buffName
        /// as argument 1.
        /// </summary>
        public override string GetRealDesc(string desc, PlayerBase player)
        {
            //顯示當前防禦增益，只有觸發條件時才有顯示數值
            string valueStr = player.currentLife <= (lifeBelow) ? "+" + defenseIncrease : "+0";
            return String.Format(desc, valueStr, buffName);
        }
    }
}
