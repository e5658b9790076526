/*
 * Plays a card that gives the target player a SleepWalkBuff, sized by cardLevelExcel.param1,
 * unless the target's CheckAwakeCardTakePlace returns true. useThisCard builds the display actions
 * for playback. PreExecuteAtModel applies the same outcome straight to a BattleModel by running
 * the actions itself. GetAllPossibleInput offers no inputs when the target already holds
 * SleepWalk.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System;

namespace FenleLin
{
    /// <summary>
    /// 騎登抱睡睡 - 對手下回合獲得不能使用夜晚事件buff
    /// </summary>
    public class SleepWalkCard : AbstractRichCardBase
    {
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);

            PlayerBase targetPlayer = controller.dataModel.getPlayer(input.targetPlayerIndex);
            List<DisplayActionBase> checkAntiRobDA;
            // The display actions from the awake check are added in every case; a true result
            // skips both the performance and the buff.
            bool isAwakeCard = targetPlayer.CheckAwakeCardTakePlace(input.casterIndex, out checkAntiRobDA);
            displayActionList.AddRange(checkAntiRobDA);

            if (!isAwakeCard)
            {
                // other performance 在 preExecute 已經做過，不需再做一次
                PerformanceDA performanceDA = new PerformanceDA(targetPlayer.characterCard.cardBaseExcel.ID, targetPlayer.playerIndex, CharacterEvent.SleepWalk, null);
                displayActionList.Add(performanceDA);
                List<DisplayActionBase> buffDA_Other = targetPlayer.buffCarrier.AddBuff(new SleepWalkBuff((int)cardLevelExcel.param1), controller.dataModel, Int32.MinValue, true);
                displayActionList.AddRange(buffDA_Other);
            }
            return displayActionList;
        }

        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            PlayerBase targetPlayer = battleModel.getPlayer(usecardInput.targetPlayerIndex);
            // An empty list leaves no legal input, so the card is not offered against a target
            // that already has the buff.
            if (targetPlayer.buffCarrier.CheckHasThisBuff(EBuffType.SleepWalk))
            {
                return new List<UsingCardInput>();
            }

            return base.GetAllPossibleInput(battleModel, usecardInput);
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            PlayerBase targetPlayer = battleModel.getPlayer(usecardInput.targetPlayerIndex);

            // networkdata 的 performance 已作過，此處不需再作
            List<DisplayActionBase> buffDAChain = targetPlayer.buffCarrier.AddBuffAIUse(new SleepWalkBuff((int)cardLevelExcel.param1), battleModel, true);
            List<DisplayActionBase> checkAwakeDA;
            // AddBuffAIUse is called first, but a true awake check replaces its returned chain, so
            // only the awake actions run below.
            if (targetPlayer.CheckAwakeCardTakePlace(usecardInput.casterIndex, out checkAwakeDA))
            {
                buffDAChain = checkAwakeDA;
            }

            // Each action is applied to the model in list order.
            for (int i = 0; i < buffDAChain.Count; i++)
            {
                buffDAChain[i].ExcuteOutside(battleModel);
            }
        }
    }
}
