/*
 * Implements the Wealth god NPC, whose buff takes three level parameters: param1, param2 and
 * param3. On possession it returns a cut-in, a trigger, the GodWealthBuff add actions and a
 * GodGood performance. PreExecuteWhenTrigger places the same buff directly into the stepping
 * player's buff dictionary, overwriting an existing Wealth buff at its index or adding one under a
 * new counter.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class GodWealthNPC : GodNPCBase
    {
        public GodWealthNPC(AbstractRichCardBase card, int aliveTurns, int priorityIndex) : base(card)
        {
            this.aliveTurns = aliveTurns;
            this.priorityIndex = priorityIndex;
            godType = EGodType.Wealth;
        }

        protected override List<DisplayActionBase> Possess(PlayerBase player, BattleModel model, bool isPositive)
        {
            List<DisplayActionBase> actionList = new List<DisplayActionBase>();

            CutInDA cutIn = new CutInDA(ECutInType.God, GameDefinitions.Instance.CARD_ID_GodWealth.ToString(), player.playerIndex, player.playerIndex, card.cardLevelExcel.cardLevel);
            actionList.Add(cutIn);

            // 触发表现
            TriggerNPCDA triggerNPCDA = new TriggerNPCDA(player.playerIndex, this, isPositive);
            actionList.Add(triggerNPCDA);

            // 附加Buff
            GodWealthBuff godWealthBuff = new GodWealthBuff(player.playerIndex, (int)card.cardLevelExcel.param1, (int)card.cardLevelExcel.param2, (int)card.cardLevelExcel.param3, false);
            // The carrier's result actions come before the performance, matching the order of the
            // other gods.
            var buffResult = player.buffCarrier.AddBuff(godWealthBuff, model, int.MinValue, true);
            actionList.AddRange(buffResult);
            PerformanceDA performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.GodGood);
            actionList.Add(performanceDA);
            return actionList;
        }

        public override void PreExecuteWhenTrigger(BattleModel battleModel, int stepperIndex)
        {
            base.PreExecuteWhenTrigger(battleModel, stepperIndex);
            var player = battleModel.getPlayer(stepperIndex);
            // -1 means no Wealth buff is present yet.
            int index = player.buffCarrier.GetThisGodBuffIndex(EGodType.Wealth);
            AbilityBuffBase godBuff = new GodWealthBuff(battleModel.currentPlayerIndex, (int)card.cardLevelExcel.param1, (int)card.cardLevelExcel.param2,
                (int)card.cardLevelExcel.param3, false);
            if (index == -1)
            {
                // The next counter becomes the new buff's index; Init has to run before BuffId is
                // used as the key.
                index = player.buffCarrier.GetNextCounter();
                godBuff.Init(player.buffCarrier, index);
                player.buffCarrier.buffDictionary.Add(godBuff.BuffId, godBuff);
            }
            else
            {
                godBuff.Init(player.buffCarrier, index);
                // The existing Wealth buff is overwritten in place.
                player.buffCarrier.buffDictionary[index] = godBuff;
            }
        }

        public override string GetRealDesc(string desc)
        {
            BuffExcelEntity buffExcelEntity = BuffExcelManager.Instance.GetDataByID(desc);
            // The template gets {0} = param3 and {1} = param2 truncated to int.
            return string.Format(buffExcelEntity.buffDesc, card.cardLevelExcel.param3, (int)card.cardLevelExcel.param2);
        }
    }
}
