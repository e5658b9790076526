/*
 * A permanent positive AllayGod buff with no behaviour of its own; its only override is a fixed
 * buff point of 65.
 */
using Dorvimex.Core.Libraries;
using UnityEngine;

namespace FenleLin
{
    public class AllayGodBuff : AbilityBuffBase
    {
        public AllayGodBuff()
        {
            buffType = EBuffType.AllayGod;
            mBuffSustainRule = EBuffSustainRule.Infinity;
            utilityType = EBuffUtilityType.Positive;
        }

        public override float GetBuffPoint()
        {
            return 65;
        }
    }
}
