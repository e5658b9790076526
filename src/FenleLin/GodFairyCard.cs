/*
 * Gives the target player a GodFairyBuff built from param1 and param2. Unlike the Angel and Demon
 * cards, no area is passed. useThisCard returns the base actions followed by the buff's actions,
 * and PreExecuteAtModel applies the same buff directly to a BattleModel. Availability is left to
 * the base class.
 */
namespace FenleLin
{
    //仙女運
    public class GodFairyCard : AbstractRichCardBase
    {
        public GodFairyCard()
        {
        }

        public override System.Collections.Generic.List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            System.Collections.Generic.List<DisplayActionBase> list = base.useThisCard(controller, input);
            PlayerBase playerBase = controller.dataModel.getPlayer(input.targetPlayerIndex);
            // The buff's actions are appended after the base card's actions.
            System.Collections.Generic.List<DisplayActionBase> collection = playerBase.buffCarrier.AddBuff(new GodFairyBuff(input.casterIndex, (int)(base.cardLevelExcel.param1), (int)(base.cardLevelExcel.param2), false), controller.dataModel, -2147483648, true);
            list.AddRange(collection);
            return list;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            PlayerBase player = battleModel.getPlayer(usecardInput.targetPlayerIndex);

            // The same constructor arguments as useThisCard keep the model result equal to the
            // played result. Each returned action is then executed on the model.
            System.Collections.Generic.List<DisplayActionBase> list = player.buffCarrier.AddBuffAIUse(new GodFairyBuff(usecardInput.casterIndex, (int)(base.cardLevelExcel.param1), (int)(base.cardLevelExcel.param2), false), battleModel, true);

            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }
        }
    }
}
