/*
 * Gives the target player a GodWealthBuff. It is the only god card here that takes three level
 * parameters: param1, param2 and param3. useThisCard returns the base actions plus the buff's
 * actions. PreExecuteAtModel applies the same buff directly to a BattleModel. GetAllPossibleInput
 * offers nothing while the current player already holds a Wealth god buff.
 */
using System.Collections.Generic;

namespace FenleLin
{
    //財富運
    public class GodWealthCard : AbstractRichCardBase
    {
        public GodWealthCard()
        {
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.useThisCard(controller, input);
            PlayerBase playerBase = controller.dataModel.getPlayer(input.targetPlayerIndex);
            // All three parameters are cast to int. The buff's actions follow the base card's
            // actions.
            List<DisplayActionBase> collection = playerBase.buffCarrier.AddBuff(new GodWealthBuff(input.casterIndex, (int)(base.cardLevelExcel.param1), (int)(base.cardLevelExcel.param2), (int)(base.cardLevelExcel.param3), false), controller.dataModel, -2147483648, true);
            list.AddRange(collection);
            return list;
        }

        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            // The check is made on the current player, not on the target.
            PlayerBase player = battleModel.getCurrentPlayer();
            //神情緒存在時，停止使用
            if (player.buffCarrier.CheckHasThisGodBuff(EGodType.Wealth))
            {
                // An empty list stops the card from being offered.
                return new List<UsingCardInput>();
            }
            return base.GetAllPossibleInput(battleModel, usecardInput);
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            PlayerBase player = battleModel.getPlayer(usecardInput.targetPlayerIndex);

            // Keep these arguments identical to useThisCard. Each returned action is executed on
            // the model.
            List<DisplayActionBase> list = player.buffCarrier.AddBuffAIUse(new GodWealthBuff(usecardInput.casterIndex, (int)(base.cardLevelExcel.param1), (int)(base.cardLevelExcel.param2), (int)(base.cardLevelExcel.param3), false), battleModel, true);

            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }
        }
    }
}
