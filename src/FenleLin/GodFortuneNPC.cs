/*
 * Implements the Fortune god NPC. On possession it returns a cut-in, a trigger, the actions of
 * adding a GodFortuneBuff built from the card level's param1 and param2, and a GodGood
 * performance. PreExecuteWhenTrigger installs that buff directly in the stepping player's buff
 * dictionary, replacing an existing Fortune buff at its index or adding one with a new counter.
 */
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class GodFortuneNPC : GodNPCBase
    {
        public GodFortuneNPC(AbstractRichCardBase card, int aliveTurns, int priorityIndex) : base(card)
        {
            this.aliveTurns = aliveTurns;
            this.priorityIndex = priorityIndex;
            godType = EGodType.Fortune;
        }

        protected override List<DisplayActionBase> Possess(PlayerBase player, BattleModel model, bool isPositive)
        {
            List<DisplayActionBase> actionList = new List<DisplayActionBase>();
            // 展示CutIn
            CutInDA cutIn = new CutInDA(ECutInType.God, GameDefinitions.Instance.CARD_ID_GodFortune.ToString(), player.playerIndex, player.playerIndex, card.cardLevelExcel.cardLevel);
            actionList.Add(cutIn);

            // 触发表现
            TriggerNPCDA triggerNPCDA = new TriggerNPCDA(player.playerIndex, this, isPositive);
            actionList.Add(triggerNPCDA);

            // 附加Buff
            GodFortuneBuff godFortuneBuff = new GodFortuneBuff(player.playerIndex, (int)card.cardLevelExcel.param1, (int)card.cardLevelExcel.param2, false);
            // The carrier's resulting actions are inserted before the performance so they play in
            // sequence.
            var buffResult = player.buffCarrier.AddBuff(godFortuneBuff, model, int.MinValue, true);
            actionList.AddRange(buffResult);
            PerformanceDA performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.GodGood);
            actionList.Add(performanceDA);
            return actionList;
        }

        public override void PreExecuteWhenTrigger(BattleModel battleModel, int stepperIndex)
        {
            base.PreExecuteWhenTrigger(battleModel, stepperIndex);
            var player = battleModel.getPlayer(stepperIndex);
            // -1 means no Fortune buff is present on the stepping player.
            int index = player.buffCarrier.GetThisGodBuffIndex(EGodType.Fortune);
            AbilityBuffBase godBuff = new GodFortuneBuff(battleModel.currentPlayerIndex, (int)card.cardLevelExcel.param1,
                (int)card.cardLevelExcel.param2, false);
            if (index == -1)
            {
                // A fresh counter becomes the index that Init stores on the buff before it is
                // keyed by BuffId.
                index = player.buffCarrier.GetNextCounter();
                godBuff.Init(player.buffCarrier, index);
                player.buffCarrier.buffDictionary.Add(godBuff.BuffId, godBuff);
            }
            else
            {
                godBuff.Init(player.buffCarrier, index);
                // An existing Fortune buff is swapped for the new one at the same index.
                player.buffCarrier.buffDictionary[index] = godBuff;
            }
        }
    }
}
