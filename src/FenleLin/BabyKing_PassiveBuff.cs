/*
 * Reflects part of a normal attack back onto its attacker, but only when the attacker carries a
 * GodDemonBuff and is not hitting itself.
 */
using System.Collections.Generic;
using System.Linq;

namespace FenleLin
{
    public class BabyKing_PassiveBuff : CharacterPassiveBuffBase
    {
        public BabyKing_PassiveBuff(Dorvimex.Game.Entity.CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
        }
        public override List<DisplayActionBase> OnTakeDamage(PlayerBase damagedPlayer, DamageData damage, BattleModel model)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            var damageCaster = model.getPlayer(damage.casterIndex);
            if (damageCaster.buffCarrier.buffDictionary.Any(buff => buff.Value.GetType() == typeof(GodDemonBuff))//只有花閒魅魔有
                && damagedPlayer.playerIndex != damage.casterIndex && damage.damageType == EDamageType.Normal)//只有正常攻擊會反彈，區分正常攻擊和其他傷害
            {
                // The reflected amount is param1 percent of the original value, e.g. 80 at 50
                // gives 40, and it skips amplification and defense. Because it is typed
                // ReflectDamage, it fails the Normal check above and cannot bounce back again
                // through this buff.
                DamageData data = new DamageData
                {
                    originValue = (int)(damage.originValue * passiveCardLevel.param1 / 100f),
                    canBeAmplifie =false,
                    canBeDefense = false,
                    casterIndex = damageCaster.playerIndex,
                    damageSource = EDamageSourceType.CharacterSkill,
                    damageType = EDamageType.ReflectDamage
                };
                // The damage is queued against the original attacker, and the attacker's own index
                // is set as its caster.
                ReceiveDamageDA receiveDamageDA = new ReceiveDamageDA(damage.casterIndex, data, "BabyKing_PassiveBuff");
                daList.Add(receiveDamageDA);
            }
            return daList;
        }
    }
}
