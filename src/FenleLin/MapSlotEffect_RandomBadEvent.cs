/*
 * Slot effect that applies one of three bad events to the stopping player, chosen by the model's
 * stored random value. The events are a bad-news performance, a sleepwalk buff, or losing the
 * first card in hand. Each event is built as a list of display actions, and the chosen list is
 * returned.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenleLin
{
    [ProtoContract]
    public class MapSlotEffect_RandomBadEvent : MapSlotEffectBase
    {
        public int currentIndex;
        public MapSlotEffect_RandomBadEvent()
        {
        }

        public override List<DisplayActionBase> OnPlayerStayTriggerGrid(PlayerBase player, BattleModel model)
        {
            // Every builder is called while the dictionary is filled, before the index is picked.
            var BadEventDic = new Dictionary<int, List<DisplayActionBase>>
        {
            { 1, AttackDebuff(player, model) },
            { 2, Sleep(player, model) },
            { 3, DiscardCard(player, model) }
        };
            // Keys start at 1, hence the +1: a stored value of 0.5 gives (int)(1.5) + 1 = 2, the
            // Sleep entry.
            currentIndex = (int)(model.storeRandomValue * BadEventDic.Count) + 1;
            List<DisplayActionBase> temp = new List<DisplayActionBase>();
            // A key outside 1 to 3 returns null.
            if (BadEventDic.TryGetValue(currentIndex, out temp))
            {
                return temp;
            }
            else
            {
                return null;
            }
        }

        private List<DisplayActionBase> AttackDebuff(PlayerBase player, BattleModel model)
        {
            var roundVaule = (model.storeRandomValue * 10) % 1;
            List<DisplayActionBase> bufflist = new List<DisplayActionBase>();
            // This event changes no state; it only plays a bad-news performance for the player's
            // character.
            PerformanceDA performance = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.NewsBad);
            bufflist.Add(performance);
            return bufflist;
        }

        private List<DisplayActionBase> Sleep(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> bufflist = new List<DisplayActionBase>();
            // The buff actions returned by the carrier come before the sleepwalk performance.
            bufflist.AddRange(player.buffCarrier.AddBuff(new SleepWalkBuff(2), model));
            PerformanceDA performance = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.SleepWalk);
            bufflist.Add(performance);
            return bufflist;
        }

        private List<DisplayActionBase> DiscardCard(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> bufflist = new List<DisplayActionBase>();
            // With an empty hand nothing is lost, and a good-news performance plays instead.
            if (player.cardControl.hands.Count > 0)
            {
                // Loses the first card in hand, identified by its control index.
                bufflist.Add(new LoseCardDA(player.playerIndex, player.GetPlayerFirstCardInHand().controlIndex));
                PerformanceDA performance = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.NewsBad);
                bufflist.Add(performance);
            }
            else
            {
                PerformanceDA performance = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.NewsGood);
                bufflist.Add(performance);
            }
            return bufflist;
        }
    }
}
