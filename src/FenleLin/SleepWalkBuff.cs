/*
 * A negative buff that lasts roundCount turns under the TurnEnd sustain rule. It takes away
 * character control and grid triggering but still allows NPC triggering, and it scores -90 buff
 * points.
 */
namespace FenleLin
{
    public class SleepWalkBuff : AbilityBuffBase
    {
        public SleepWalkBuff(int _roundCount)
        {
            roundCount = _roundCount;

            buffType = EBuffType.SleepWalk;
            this.mBuffSustainRule = EBuffSustainRule.TurnEnd;
            this.utilityType = EBuffUtilityType.Negative;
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

        public override float GetBuffPoint()
        {
            return -90;
        }
    }
}
