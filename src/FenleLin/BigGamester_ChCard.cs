/*
 * BigGamester's active skill gives the caster copies of card IDs from the target's deck, starting
 * at a random position. The single random value in the input picks the start, and param1 of the
 * level row sets how many IDs are taken, wrapping around the deck. Some IDs are swapped through
 * RobberyRevertCardTable before they are handed over. UseActiveSkill also adds a "StealSky" effect
 * on the target's slot, while PreExecuteAtModel only executes the gain actions on a BattleModel.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using System;
using Dorvimex.Game.Utilities;

namespace FenleLin
{

    public class BigGamester_ChCard : CharacterActiveSkillCardBase
    {
        public BigGamester_ChCard() : base()
        {

        }

        public override int getRandomRequireCount()
        {
            // The skill reads exactly one value, randomValues[0], as its starting point.
            return 1;
        }

        public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> das = base.UseActiveSkill(controller, input);
            if (!IsSkillUsable)
                return null;
            PlayerBase target = controller.dataModel.getPlayer(input.targetPlayerIndex);
            // Also the number of gain actions made; nothing in this method removes cards from the
            // target.
            int steallingCount = (int)cardLevelExcel.param1;
            List<int> deckCardIdList = target.GetDeckCardIdList();
            // With a random value in [0, 1) this yields a start index from 0 to Count-1; e.g. 10
            // cards and 0.75 give 7.
            int idx = (int)Math.Floor(deckCardIdList.Count * input.randomValues[0]);

            if (deckCardIdList.Count > 0)
            {
                PlayerBase caster = controller.dataModel.getPlayer(input.casterIndex);
                int handCount = caster.cardControl.hands.Count;
                for (int i = 0; i < steallingCount; i++)
                {
                    // Wraps past the end of the deck: start 8 on a 10-card deck stealing 3 gives
                    // 8, 9, 0.
                    int realIdx = (idx + i) % deckCardIdList.Count;
                    GainOneCardDA gainCard = new GainOneCardDA(input.casterIndex, CheckToReplaceCard(deckCardIdList[realIdx]), ECardGetType.Skill);
                    das.Add(gainCard);
                }
            }

            string performanceName = "StealSky";
            // The effect is added even when the target's deck is empty and nothing was gained.
            PerformanceDA showEffectDA = new PerformanceDA(performanceName, new List<MapGridSlot>() { target.currentSlot });

            das.Add(showEffectDA);
            return das;
        }

        private int CheckToReplaceCard(int cardId)
        {
            // IDs listed in replaceIdDic are handed over as their mapped ID; every other ID is
            // returned unchanged.
            if (RobberyRevertCardTable.replaceIdDic.ContainsKey(cardId))
            {
                return RobberyRevertCardTable.replaceIdDic[cardId];
            }
            else
            {
                return cardId;
            }
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            PlayerBase target = battleModel.getPlayer(usecardInput.targetPlayerIndex);
            int steallingCount = (int)cardLevelExcel.param1;
            List<int> deckCardIdList = target.GetDeckCardIdList();
            int idx = (int)Math.Floor(deckCardIdList.Count * usecardInput.randomValues[0]);
            List<DisplayActionBase> das = new List<DisplayActionBase>();
            if (deckCardIdList.Count > 0)
            {
                PlayerBase caster = battleModel.getPlayer(usecardInput.casterIndex);
                int handCount = caster.cardControl.hands.Count;
                for (int i = 0; i < steallingCount; i++)
                {
                    int realIdx = (idx + i) % deckCardIdList.Count;
                    GainOneCardDA gainCard = new GainOneCardDA(usecardInput.casterIndex, CheckToReplaceCard(deckCardIdList[realIdx]), ECardGetType.Skill);
                    das.Add(gainCard);
                }
            }

            for (int i = 0; i < das.Count; i++)
            {
                das[i].ExcuteOutside(battleModel);
            }
        }
    }
}
