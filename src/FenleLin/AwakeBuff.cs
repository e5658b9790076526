/*
 * A permanent positive Awake buff with no hook behaviour; its only override is a fixed buff point
 * of 50.
 */
using Dorvimex.Core.Libraries;

namespace FenleLin
{
    public class AwakeBuff : AbilityBuffBase
    {
        public AwakeBuff()
        {
            buffType = EBuffType.Awake;
            mBuffSustainRule = EBuffSustainRule.Infinity;
            utilityType = EBuffUtilityType.Positive;
        }
        
        public override float GetBuffPoint()
        {
            return 50;
        }
    }
}
