/*
 * Gives the target player a GodDemonBuff built from param1, param2 and GetArea(). useThisCard
 * returns the base actions plus the buff's actions, and PreExecuteAtModel applies the same buff
 * directly to a BattleModel. The class does not override GetAllPossibleInput, so availability is
 * left entirely to the base class.
 */
namespace FenleLin
{
    //惡魔運
    public class GodDemonCard : AbstractRichCardBase
    {
        public GodDemonCard()
        {
        }

        public override System.Collections.Generic.List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            System.Collections.Generic.List<DisplayActionBase> list = base.useThisCard(controller, input);
            PlayerBase playerBase = controller.dataModel.getPlayer(input.targetPlayerIndex);
            // Unlike the other god cards, this passes input.casterIndex where they pass
            // int.MinValue.
            System.Collections.Generic.List<DisplayActionBase> collection = playerBase.buffCarrier.AddBuff(new GodDemonBuff(input.casterIndex, (int)(base.cardLevelExcel.param1), GetArea(), (int)(base.cardLevelExcel.param2), false), controller.dataModel, input.casterIndex, true);
            list.AddRange(collection);
            return list;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            PlayerBase player = battleModel.getPlayer(usecardInput.targetPlayerIndex);

            // The constructor arguments mirror useThisCard. The returned actions are then run on
            // the model in order.
            System.Collections.Generic.List<DisplayActionBase> list = player.buffCarrier.AddBuffAIUse(new GodDemonBuff(usecardInput.casterIndex, (int)(base.cardLevelExcel.param1), GetArea(), (int)(base.cardLevelExcel.param2), false), battleModel, true);

            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }
        }
    }
}
