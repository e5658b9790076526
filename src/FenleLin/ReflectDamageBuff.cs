/*
 * A one-shot Revenge buff that bounces normal damage from listed sources back to the attacker. On
 * a match it queues, in order: removal of this buff, a reaction cut-in, a performance, the
 * reflect-portal action, and the reflected damage on the original caster.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class ReflectDamageBuff : AbilityBuffBase
    {
        private List<EDamageSourceType> protectedTypes;

        public ReflectDamageBuff() : base()
        {
            this.protectedTypes = new List<EDamageSourceType>()
            {
                EDamageSourceType.Other,
                EDamageSourceType.Missile,
                EDamageSourceType.Poison,
                EDamageSourceType.Wonder,
                EDamageSourceType.CharacterSkill,
                EDamageSourceType.TakeMoney,
                EDamageSourceType.BlowUp
            };

            buffType = EBuffType.Revenge;
            this.mBuffSustainRule = EBuffSustainRule.Infinity;
            this.utilityType = EBuffUtilityType.Positive;
        }

        public override bool CheckAbleToReflectDamage(int playerIndex, DamageData damage, out List<DisplayActionBase> subActions)
        {
            subActions = new List<DisplayActionBase>();
            // 流程：播放CutIn（被攻击中 buff 描述 水花闪烁 ）
            //       ->内容
            // 反弹不能反弹自己所发出的攻击建议以一般攻击为限还有一个情况 诅咒地球仪攻击时的反弹！
            if (playerIndex != damage.casterIndex && damage.damageType == EDamageType.NormalDamage && protectedTypes.Contains(damage.damageSource))
            {
                //消除buff&播放cutIn
                {
                    // The buff is consumed by its first reflection.
                    var removeBuffDA = new RemoveBuffDA(buffCarrier.ownerPlayer.playerIndex, buffId);
                    subActions.Add(removeBuffDA);

                    var cutInDA = new CutInDA(ECutInType.Reaction, Dorvimex.Game.Utilities.GameDefinitions.Instance.CARD_ID_Revenge.ToString(), buffCarrier.ownerPlayer.playerIndex, damage.casterIndex);
                    subActions.Add(cutInDA);
                }

                var performanceDA = new PerformanceDA("Revenge", playerIndex);
                subActions.Add(performanceDA);

                //反弹传送门
                {
                    var da = new ReflectDamageDA(
                        playerIndex,
                        damage.casterIndex,
                        Dorvimex.Game.Utilities.GameDefinitions.Instance.CARD_ID_Revenge
                    );
                    subActions.Add(da);
                }

                // 傷害演出
                {
                    // The damage is cloned so the incoming damage is left intact. The reflected
                    // copy carries the incoming damage's final value, names the reflecting player
                    // as caster, and disables amplification and defense so that value lands
                    // unchanged.
                    var reflectData = damage.Clone();
                    reflectData.damageType = EDamageType.ReflectDamage;
                    reflectData.casterIndex = playerIndex;
                    reflectData.canBeAmplifie = false;
                    reflectData.canBeDefense = false;
                    reflectData.originValue = damage.getFinalValue();
                    {
                        var da = new ReceiveDamageDA(damage.casterIndex, reflectData, "Revenge");
                        subActions.Add(da);
                    }
                }

                return true;
            }

            return false;
        }
    }
}
