/*
 * Abstract buff that adds a fixed attack value and a fixed defence value to damage calculations.
 * It can be built in two ways: with a round count, which ends at turn end, or as a non-expiring
 * buff. Subclasses mostly change how the description string is formatted.
 */
using Dorvimex.Game;
using Dorvimex.Game.Entity;

namespace FenleLin
{
    public abstract class AttackandDefenseBuff : AbilityBuffBase
    {
        protected float ATK_value;
        protected float DEF_value;

        /// <summary>
        /// The round-limited constructor: it stores the round count, sets the TurnEnd sustain rule
        /// and records the caster.
        /// </summary>
        public AttackandDefenseBuff(int round, float ATK_value, float DEF_value, EBuffType buffType, int casterIndex,
            EBuffUtilityType utilityType)
        {
            roundCount = round;
            this.ATK_value = ATK_value;
            this.DEF_value = DEF_value;
            this.buffType = buffType;
            this.mBuffSustainRule = EBuffSustainRule.TurnEnd;
            this.casterIndex = casterIndex;
            this.utilityType = utilityType;
        }

        /// <summary>
        /// The non-expiring constructor: it sets the Infinity rule, so TurnCountDown leaves the
        /// round count alone.
        /// </summary>
        public AttackandDefenseBuff(EBuffSustainRule sustainRule, float ATK_value, float DEF_value, EBuffType buffType, int casterIndex,
            EBuffUtilityType utilityType)
        {
            mBuffSustainRule = EBuffSustainRule.Infinity;
            this.ATK_value = ATK_value;
            this.DEF_value = DEF_value;
            this.buffType = buffType;
            this.utilityType = utilityType;
        }

        public float ATK_Value
        {
            get { return ATK_value; }
        }

        public float DEF_Value
        {
            get { return DEF_value; }
        }


        /// <summary>
        /// The bonus is additive. Two active buffs with 0.2 and 0.1 add 0.3 to attackPercentage.
        /// </summary>
        public override void BuffAttack(DamageData damage, PlayerBase player)
        {
            damage.attackPercentage += ATK_value;
        }

        /// <summary>
        /// Defence works the same way, adding DEF_value to defencePercentage.
        /// </summary>
        public override void BuffDefense(DamageData damage, PlayerBase player)
        {
            damage.defencePercentage += DEF_value;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            // Fills {0} of desc with the attack value and {1} with the defence value, each with a
            // sign; a value of 10 becomes "+10".
            string strATK = (ATK_value >= 0) ? "+" + ATK_value : "-" + ATK_value;
            string strDEF = (DEF_value >= 0) ? "+" + DEF_value : "-" + DEF_value;

            var resultString = string.Format(desc, strATK, strDEF);
            return resultString;
        }
    }
}
