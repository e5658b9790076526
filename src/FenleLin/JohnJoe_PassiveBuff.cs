/*
 * A character passive that heals its owner when they stay on a slot whose effect is exactly
 * MapSlotEffect_Wonder. It queues a heal of param1 as character-skill healing, which can be
 * amplified but not defended.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace FenleLin
{
    public class JohnJoe_PassiveBuff : CharacterPassiveBuffBase
    {
        readonly Dictionary<int, int> replaceCardIdDic;

        public JohnJoe_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            this.replaceCardIdDic = new Dictionary<int, int>();
            replaceCardIdDic.Add(2, 2004);
            replaceCardIdDic.Add(21, 2005);
        }

        public override List<DisplayActionBase> OnStaySlot(PlayerBase player, MapSlotCoordinate coordinate, BattleModel model)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();

            MapGridSlot slot = model.mapData.getSlot(coordinate.x, coordinate.y);
            // This is an exact type match, so subclasses of MapSlotEffect_Wonder do not trigger
            // the heal.
            if (slot.slotEffect.GetType() == typeof(MapSlotEffect_Wonder))
            {
                DamageData healDamage = new DamageData();
                // param1 is read from passiveCardLevel on each stay and cast to int, so 12.7 heals
                // 12.
                healDamage.originValue = (int)this.passiveCardLevel.param1;
                healDamage.casterIndex = player.playerIndex;
                healDamage.damageType = EDamageType.Heal;
                healDamage.damageSource = EDamageSourceType.CharacterSkill;
                healDamage.canBeAmplifie = true;
                healDamage.canBeDefense = false;
                actions.Add(new ReceiveDamageDA(player.playerIndex, healDamage, string.Empty));
            }
            return actions;
        }
    }
}
