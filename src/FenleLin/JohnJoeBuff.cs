/*
 * A negative buff that lowers its holder's defence percentage by a fixed value and shows that
 * value negated.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
namespace FenleLin
{
    public class JohnJoeBuff : AbilityBuffBase
    {
        int value;

        /// <summary>
        /// The round-limited form: it counts down by the TurnEnd rule over the given number of
        /// rounds.
        /// </summary>
        public JohnJoeBuff(int round, int value, EBuffType buffType)
        {
            mBuffSustainRule = EBuffSustainRule.TurnEnd;
            roundCount = round;
            this.value = value;
            this.buffType = buffType;
            utilityType = EBuffUtilityType.Negative;
        }


        /// <summary>
        /// The rule-based form: it takes any sustain rule and does not set roundCount here.
        /// </summary>
        public JohnJoeBuff(EBuffSustainRule buffSustainRule, int value, EBuffType buffType)
        {
            mBuffSustainRule = buffSustainRule;
            this.value = value;
            this.buffType = buffType;
            utilityType = EBuffUtilityType.Negative;
        }

        public override void BuffDefense(DamageData damage, PlayerBase player)
        {
            damage.defencePercentage -= value;

        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            return string.Format(desc, -value);
        }

    }
}
