/*
 * A permanent positive AntiRobbery buff; apart from its type, it only overrides GetBuffPoint,
 * which returns a fixed 50.
 */
using Dorvimex.Core.Libraries;
using UnityEngine;

namespace FenleLin
{
    public class AntiRobberyBuff : AbilityBuffBase
    {
        public AntiRobberyBuff()
        {
            buffType = EBuffType.AntiRobbery;
            mBuffSustainRule = EBuffSustainRule.Infinity;
            utilityType = EBuffUtilityType.Positive;
        }

        public override float GetBuffPoint()
        {
            return 50;
        }
    }
}
