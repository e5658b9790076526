/*
 * Attaches a TimeBombBuff to the target player. The controller path uses buffCarrier.AddBuff,
 * while PreExecuteAtModel uses AddBuffAIUse and applies the result directly to a BattleModel.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class TimeBombCard : AbstractRichCardBase
    {
        public TimeBombCard()
        {
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.useThisCard(controller, input);
            PlayerBase playerBase = controller.dataModel.getPlayer(input.targetPlayerIndex);
            // param1 and param2, truncated to int, become the buff's two integer settings,
            // alongside the caster index, the card's area and the id "TimeBomb". Actions returned
            // by AddBuff follow the base actions.
            List<DisplayActionBase> list2 = playerBase.buffCarrier.AddBuff(new TimeBombBuff((int)this.cardLevelExcel.param1, (int)this.cardLevelExcel.param2, input.casterIndex, this.GetArea(), "TimeBomb"), controller.dataModel, int.MinValue, true);
            list.AddRange(list2);
            return list;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            PlayerBase playerBase = battleModel.getPlayer(usecardInput.targetPlayerIndex);
            List<DisplayActionBase> list = playerBase.buffCarrier.AddBuffAIUse(new TimeBombBuff(this, usecardInput.casterIndex), battleModel, true);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }
        }
    }
}
