/*
 * A character passive that, each time its owner stays on a slot whose effect derives from
 * MapSlotEffect_GainCardBase, raises a remembered attack bonus by param1. While that total is
 * within param2, it adds a new DavidWangAttackBuff carrying the running total to the owner's buff
 * carrier. GetRealDesc shows the total once it is above zero.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace FenleLin
{
    public class DavidWang_PassiveBuff : CharacterPassiveBuffBase
    {
        /// <summary>
        /// Running total kept across calls for the life of this passive; it grows on every
        /// qualifying stay, even after it passes the cap.
        /// </summary>
        private int remember_ATK_bonus;  //戴維記憶的加成數值
        private int per_ATK_bonus;  //戴維每次加成的數值
        private int max_ATK_bonus;  //戴維最大加成的數值
        private AbilityBuffBase remember_buff;
        public DavidWang_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            this.per_ATK_bonus = (int)cardLevel.param1;
            this.max_ATK_bonus = (int)cardLevel.param2;
        }

        public override List<DisplayActionBase> OnStaySlot(PlayerBase player, MapSlotCoordinate coordinate, BattleModel model)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();

            MapGridSlot slot = model.mapData.getSlot(coordinate.x, coordinate.y);
            // IsSubclassOf is false for MapSlotEffect_GainCardBase itself, so only derived effect
            // types count.
            if (slot.slotEffect.GetType().IsSubclassOf(typeof(MapSlotEffect_GainCardBase)))
            {
                // Example with per 10 and max 30: three stays give totals 10, 20 and 30, and each
                // adds a buff; the fourth makes 40 and adds nothing, and later stays only keep
                // raising the total.
                remember_ATK_bonus += per_ATK_bonus;
                if(remember_ATK_bonus <= max_ATK_bonus)
                {
                    //產生新Buff
                    DavidWangAttackBuff newBuff = new DavidWangAttackBuff(EBuffSustainRule.Infinity, remember_ATK_bonus, EBuffType.CharacterPassiveSkillDerived, player.playerIndex, EBuffUtilityType.Positive, this.buffName);
                    remember_buff = newBuff;

                    // The display actions from AddBuff are appended so they play as part of this
                    // stay.
                    List<DisplayActionBase> buffActions = player.buffCarrier.AddBuff(newBuff, model);
                    actions.AddRange(buffActions);
                }
            }

            return actions;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            if(remember_ATK_bonus > 0)
            {
                // {0} receives the running total and {1} the buff name; with a zero total the
                // description is returned unformatted.
                return string.Format(desc, remember_ATK_bonus, buffName);
            }
            return desc;
            
        }

    }
}
