/*
 * A character passive that counts uses of one configured card, given by param3. For each use while
 * the running bonus stays within param2, it adds a new JintaroAttackBuff carrying the total to the
 * owner. The card id is read from the slot deck's first card when the use is not from the deck,
 * and from the hand at cardIndex when it is. The description shows the total once it is above
 * zero.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace FenleLin
{
    public class Jintaro_PassiveBuff : CharacterPassiveBuffBase
    {
        private int remember_ATK_bonus;  //金太郎記憶的加成數值
        private int per_ATK_bonus;  //金太讀每次加成的數值
        private int max_ATK_bonus;  //金太郎最大加成的數值
        private int target_useCard_ID; //需要使用卡牌的ID
        private AbilityBuffBase remember_buff;

        public Jintaro_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            this.per_ATK_bonus = (int)cardLevel.param1;
            this.max_ATK_bonus = (int)cardLevel.param2;
            this.target_useCard_ID = (int)cardLevel.param3;
        }

        public override List<DisplayActionBase> OnUseCard(PlayerBase player, int cardIndex, BattleModel model, bool isFromDeck)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();

            int useCardId;
            // When isFromDeck is true, the id is read from hands, so cardIndex must then be a
            // valid hand index.
            if (!isFromDeck)
            {
                useCardId = player.GetSlotDeckFirstCard().cardBaseExcel.ID;
            }
            else
            {
                useCardId = player.cardControl.hands[cardIndex].cardBaseExcel.ID;
            }
            
            if (this.target_useCard_ID == useCardId)
            {
                // Example with per 5 and max 15: the first three matching uses add buffs of 5, 10
                // and 15; the fourth raises the total to 20 and adds nothing.
                remember_ATK_bonus += per_ATK_bonus;
                if (remember_ATK_bonus <= max_ATK_bonus)
                {
                    //產生新Buff
                    JintaroAttackBuff newBuff = new JintaroAttackBuff(EBuffSustainRule.Infinity, remember_ATK_bonus, EBuffType.CharacterPassiveSkillDerived, player.playerIndex, EBuffUtilityType.Positive, this.buffName);
                    remember_buff = newBuff;

                    // The buff's display actions are returned together with this use.
                    List<DisplayActionBase> buffActions = player.buffCarrier.AddBuff(newBuff, model);
                    actions.AddRange(buffActions);
                }
            }
            return actions;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            if (remember_ATK_bonus > 0)
            {
                // {0} receives the total and {1} the buff name; with a zero total the description
                // is returned as is.
                return string.Format(desc, remember_ATK_bonus, buffName);
            }
            return desc;
        }

    }
}
