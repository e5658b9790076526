/*
 * Implements the Demon god NPC. Possess presents a cut-in, a trigger, a GodDemonBuff from the card
 * level's param1, area and param2, and a GodBad performance. PreExecuteWhenTrigger writes the same
 * buff into the stepping player's buffs, reusing the slot of an existing Demon buff or adding one
 * under a new counter. When the stepper is not the current player, it also subtracts param2 from
 * that player's life.
 */
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class GodDemonNPC : GodNPCBase
    {
        public GodDemonNPC(AbstractRichCardBase card, int aliveTurns, int priorityIndex) : base(card)
        {
            this.aliveTurns = aliveTurns;
            this.priorityIndex = priorityIndex;
            godType = EGodType.Demon;
        }

        protected override List<DisplayActionBase> Possess(PlayerBase player, BattleModel model, bool isPositive)
        {
            List<DisplayActionBase> actionList = new List<DisplayActionBase>();
            // 展示CutIn
            CutInDA cutIn = new CutInDA(ECutInType.God, GameDefinitions.Instance.CARD_ID_GodDemon.ToString(), player.playerIndex, player.playerIndex, card.cardLevelExcel.cardLevel);
            actionList.Add(cutIn);

            // 触发表现
            TriggerNPCDA triggerNPCDA = new TriggerNPCDA(player.playerIndex, this, isPositive);
            actionList.Add(triggerNPCDA);

            // 附加Buff
            GodDemonBuff godBuff = new GodDemonBuff(player.playerIndex, (int)card.cardLevelExcel.param1, card.GetArea(), (int)card.cardLevelExcel.param2, false);
            var buffResult = player.buffCarrier.AddBuff(godBuff, model, int.MinValue, true);
            actionList.AddRange(buffResult);
            PerformanceDA performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.GodBad);
            actionList.Add(performanceDA);
            return actionList;
        }

        public override void PreExecuteWhenTrigger(BattleModel battleModel, int stepperIndex)
        {
            base.PreExecuteWhenTrigger(battleModel, stepperIndex);
            var player = battleModel.getPlayer(stepperIndex);
            // -1 signals that no Demon buff exists on this player yet.
            int index = player.buffCarrier.GetThisGodBuffIndex(EGodType.Demon);
            AbilityBuffBase godBuff = new GodDemonBuff(battleModel.currentPlayerIndex, (int)card.cardLevelExcel.param1, card.GetArea(),
                (int)card.cardLevelExcel.param2, false);

            if (index == -1)
            {
                index = player.buffCarrier.GetNextCounter();
                godBuff.Init(player.buffCarrier, index);
                // The key comes from the buff's BuffId after Init assigns it the new counter.
                player.buffCarrier.buffDictionary.Add(godBuff.BuffId, godBuff);
            }
            else
            {
                godBuff.Init(player.buffCarrier, index);
                // Overwrites the existing Demon buff at the same index instead of stacking a
                // second one.
                player.buffCarrier.buffDictionary[index] = godBuff;
            }

            // Life is taken directly only when someone other than the current player stepped. For
            // example, with param2 = 30 a stepper at 500 life drops to 470.
            if (battleModel.currentPlayerIndex != stepperIndex)
            {
                player.currentLife -= (int)card.cardLevelExcel.param2;
            }
        }
    }
}
