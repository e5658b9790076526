/*
 * A negative buff with the TurnEnd sustain rule, lasting the given number of rounds. While it is
 * active, its holder cannot control the character or trigger grid effects, but NPC triggers still
 * fire.
 */
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class FreezeBuff : AbilityBuffBase
    {
        public FreezeBuff(int _roundCount)
        {
            roundCount = _roundCount;
            buffType = EBuffType.Freeze;
            mBuffSustainRule = EBuffSustainRule.TurnEnd;
            utilityType = EBuffUtilityType.Negative;
        }

        public override bool AbleToControlChar()
        {
            return false;
        }

        public override bool AbleToTriggerGrid()
        {
            return false;
        }

        public override bool AbleToTriggerNPC()
        {
            return true;
        }

    }
}
