/*
 * Slot effect that applies one of four good events to the stopping player, chosen by the model's
 * stored random value. The events are a random protective buff, a money pickup delivered as
 * heal-type damage, a helmet buff, or a wealth buff. The fractional part of ten times the stored
 * value drives the second-level choices inside the events.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenleLin
{
    [ProtoContract]
    public class MapSlotEffect_RandomGoodEvent : MapSlotEffectBase
    {
        public int currentIndex;
        public MapSlotEffect_RandomGoodEvent()
        {
        }

        public override List<DisplayActionBase> OnPlayerStayTriggerGrid(PlayerBase player, BattleModel model)
        {
            // Every builder runs while the dictionary is filled, before the index is picked.
            var GoodEventDic = new Dictionary<int, List<DisplayActionBase>>
        {
            { 1, RandomProtectBuff(player, model) },
            { 2, PickUpMoney(player, model) },
            { 3, Helmet(player, model) },
            { 4, GodWealth(player, model) },
        };
            // Keys start at 1: a stored value of 0.6 gives (int)(2.4) + 1 = 3, the Helmet entry,
            // and keys outside 1 to 4 return null.
            currentIndex = (int)(model.storeRandomValue * GoodEventDic.Count) + 1;
            List<DisplayActionBase> temp = new List<DisplayActionBase>();
            if (GoodEventDic.TryGetValue(currentIndex, out temp))
            {
                return temp;
            }
            else
            {
                return null;
            }
        }

        private List<DisplayActionBase> RandomProtectBuff(PlayerBase player, BattleModel model)
        {
            // Takes the fractional part of ten times the stored value: 0.25 gives 2.5 % 1 = 0.5.
            var roundVaule = (model.storeRandomValue * 10) % 1;
            var ProtectiveBuffs = new Dictionary<int, List<DisplayActionBase>>
        {
            { 0, player.buffCarrier.AddBuff(new AntiRobberyBuff(), model) },
            { 1, player.buffCarrier.AddBuff(new HelmetBuff(50), model) },
            { 2, player.buffCarrier.AddBuff(new ReflectDamageBuff(), model) },
            { 3, player.buffCarrier.AddBuff(new AwakeBuff(), model) },
        };

            // With 0.5 this gives (int)(4 * 0.5) = 2, the reflect-damage buff; keys start at 0
            // here.
            int buffIndex = (int)(ProtectiveBuffs.Count * roundVaule);
            List<DisplayActionBase> buffList;
            if (ProtectiveBuffs.TryGetValue(buffIndex, out buffList))
            {
                return buffList;
            }
            else
            {
                return null;
            }
        }

        private List<DisplayActionBase> PickUpMoney(PlayerBase player, BattleModel model)
        {
            var roundVaule = (model.storeRandomValue * 10) % 1;
            // For non-negative stored values this pays between 1000 and 1999 as a heal that cannot
            // be amplified or defended, so 0.25 gives 1000 + 500 = 1500.
            var data = new DamageData
            {
                damageType = EDamageType.Heal,
                originValue = 1000 + (int)(roundVaule * 1000),
                canBeAmplifie = false,
                canBeDefense = false
            };

            return new List<DisplayActionBase>() { new ReceiveDamageDA(player.playerIndex, data) };
        }

        private List<DisplayActionBase> Helmet(PlayerBase player, BattleModel model)
        {
            return player.buffCarrier.AddBuff(new HelmetBuff(50), model);
        }

        private List<DisplayActionBase> GodWealth(PlayerBase player, BattleModel model)
        {
            return player.buffCarrier.AddBuff(new GodWealthBuff(player.playerIndex, 3, 30, 10, false), model);
        }
    }
}
