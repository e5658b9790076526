/*
 * Holds the inputs for one damage or heal event and reduces them to a final integer in
 * getFinalValue. First the attacker percentages amplify the value, then defence reduces it.
 * Percentages treat 100 as "unchanged", but the constructor leaves the attack and heal percentages
 * at 0, so a caller must set them or amplified damage becomes 0.
 */
using UnityEngine;

namespace FenleLin
{
    public class DamageData
    {
        public DamageData()
        {
            casterIndex = -1;
            receiverIndex = -1;
            damageType = EDamageType.NormalDamage;
            damageSource = EDamageSourceType.Other;
            originValue = 0;
            attackPercentage = 0;
            baseAttackPercentage = 0;
            attackIncValue = 0;
            defencePercentage = 0;
            defenceIncValue = 0;
            healPercentage = 0;
            canBeAmplifie = true;
            canBeDefense = true;
            // The second multipliers default to 100, so they change nothing unless they are set.
            secondAttackPercentage = 100f;
            secondDefensePercentage = 100f;
        }

        public int casterIndex = -1;//damage produce from who
        public int receiverIndex = -1;//damage receive from who
        public EDamageType damageType;
        public EDamageSourceType damageSource;
        public int originValue;
        public float attackPercentage;
        public float baseAttackPercentage;
        public int attackIncValue;
        public float defencePercentage;
        public int defenceIncValue;
        public float healPercentage;

        public bool canBeAmplifie = true;
        public bool canBeDefense = true;

        public float secondAttackPercentage = 100f;
        public float secondDefensePercentage = 100f;

        /// <summary>
        /// Every field is a value type, so the shallow copy shares no state with the original.
        /// </summary>
        public DamageData Clone()
        {
            return (DamageData)this.MemberwiseClone();
        }

        public int getFinalValue()
        {
            int realDamage = originValue;

            if (canBeAmplifie && damageType == EDamageType.NormalDamage)
            {
                // Example: origin 100 with attack 120 gives 120; second 100 keeps 120; base 150
                // gives 180; attackIncValue 5 gives 185.
                realDamage = (int)System.Math.Round(realDamage * attackPercentage / 100f);

                // This step truncates while its neighbours round, so fractional results always
                // drop down here.
                realDamage = (int)(realDamage * secondAttackPercentage / 100f);

                realDamage = (int)System.Math.Round(realDamage * baseAttackPercentage / 100f);

                realDamage += attackIncValue;
            }

            if (canBeAmplifie && damageType == EDamageType.Heal)
            {
                realDamage = (int)System.Math.Round(realDamage * healPercentage / 100f);
            }

            // Defence applies to heals as well when canBeDefense is true. Example: 185 with
            // defence 30 gives 70 percent, then 185*70/100 = 129 by integer division;
            // defenceIncValue 10 leaves 119. Defence of 100 or more zeroes the result.
            if (canBeDefense)
            {
                int realDefense = (int)System.Math.Round(100f - defencePercentage);
                if (realDefense <= 0) realDefense = 0;

                realDamage = realDamage * realDefense / 100;

                realDamage = (int)(realDamage * secondDefensePercentage / 100f);

                realDamage -= defenceIncValue;
                // The clamp to 0 happens only inside this branch, so with canBeDefense false a
                // negative origin or increment can pass through.
                realDamage = realDamage < 0 ? 0 : realDamage;
            }
            return realDamage;
        }
    }
}
