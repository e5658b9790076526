/*
 * A protection buff that resists damage from a set of listed sources and adds a defence
 * percentage. It lasts indefinitely until it successfully resists. CheckAbleToResistDamage leaves
 * the resist decision to ProtectBuffBase and changes state only when that succeeds. After a
 * successful resist, the buff switches to a one-round lifespan under the TurnStart rule.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
namespace FenleLin
{

    public class HelmetBuff : ProtectBuffBase
    {
        public bool isTrigger;

        public float defValue;

        public HelmetBuff(float defValue)
        {
            buffType = EBuffType.Helmet;
            // Ten source types are registered in protectedTypes, the list held by ProtectBuffBase.
            protectedTypes.Add(EDamageSourceType.Other);
            protectedTypes.Add(EDamageSourceType.Spirit);
            protectedTypes.Add(EDamageSourceType.TakeMoney);
            protectedTypes.Add(EDamageSourceType.Missile);
            protectedTypes.Add(EDamageSourceType.Bomb);
            protectedTypes.Add(EDamageSourceType.CharacterSkill);
            protectedTypes.Add(EDamageSourceType.Poison);
            protectedTypes.Add(EDamageSourceType.TimeBomb);
            protectedTypes.Add(EDamageSourceType.TrapFire);
            protectedTypes.Add(EDamageSourceType.Wonder);
            mBuffSustainRule = EBuffSustainRule.Infinity;
            isTrigger = false;

            this.defValue = defValue;
            utilityType = EBuffUtilityType.Positive;
        }

        public override PerformanceDA PermormanceEffect(int targetIndex)
        {
            PerformanceDA da = new PerformanceDA("Helmet", targetIndex);
            return da;
        }

        public override bool CheckAbleToResistDamage(int currentTurnIndex, int playerIndex, DamageData damage, out List<DisplayActionBase> subActions)
        {
            bool isSuccess = base.CheckAbleToResistDamage(currentTurnIndex, playerIndex, damage, out subActions);

            if (isSuccess)
            {
                // After a successful resist, the buff no longer lasts forever: it gets one round
                // under the TurnStart rule, and isTrigger records that it fired. A later resist
                // sets the round back to 1.
                this.roundCount = 1;
                this.mBuffSustainRule = EBuffSustainRule.TurnStart;
                this.isTrigger = true;
            }

            return isSuccess;

        }

        public override void BuffDefense(DamageData damage, PlayerBase player)
        {
            // The defence bonus applies under any sustain rule except TurnEnd; this class only
            // ever assigns Infinity or TurnStart to mBuffSustainRule.
            if(this.buffSustainRule != EBuffSustainRule.TurnEnd)
            {
                damage.defencePercentage += this.defValue;
            }
        }


        public override string GetRealDesc(string desc, PlayerBase player)
        {
            return string.Format(desc, this.defValue);
        }

        public override float GetBuffPoint()
        {
            // The score is a fixed 65, regardless of rounds.
            return 65;
        }
    }
}
