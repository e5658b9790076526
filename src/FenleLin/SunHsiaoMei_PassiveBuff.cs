/*
 * A character passive tied to TrapFire damage. It sets the second-stage defence percentage of such
 * damage to param1. Whenever its owner takes such damage, it also queues a mana gain of param2 as
 * a character-skill change.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace FenleLin
{
    public class SunHsiaoMei_PassiveBuff : CharacterPassiveBuffBase
    {
        private int damageDecrease;

        private int gainMana;

        public SunHsiaoMei_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            this.damageDecrease = (int)cardLevel.param1;
            this.gainMana = (int)cardLevel.param2;
        }

        public override void SecondBuffDefense(DamageData damage, PlayerBase player)
        {
            if (damage.damageSource == EDamageSourceType.TrapFire)
            {
                // The value is assigned, not added, so any earlier second-defence value on this
                // damage is replaced.
                damage.secondDefensePercentage = this.damageDecrease;
            }
        }

        public override List<DisplayActionBase> OnTakeDamage(PlayerBase player, DamageData damage, BattleModel model)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();

            // Damage from other sources gives no mana.
            if (damage.damageSource == EDamageSourceType.TrapFire)
            {
                actions.Add(new ModifyManaDA(player.playerIndex, gainMana, EModifyManaSourceType.CharSkill));
            }

            return actions;

        }
    }
}
