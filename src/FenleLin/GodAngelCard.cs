/*
 * Gives the target player a GodAngelBuff when this card is played. The buff is built from the card
 * level's param1 and param2 and the card's GetArea(). useThisCard adds the buff through the
 * controller's data model and returns the base display actions followed by the buff's actions.
 * PreExecuteAtModel makes the same change on a bare BattleModel. GetAllPossibleInput offers no
 * inputs while the current player already carries an Angel god buff.
 */
namespace FenleLin
{
    //天使運
    public class GodAngelCard : AbstractRichCardBase
    {
        public GodAngelCard()
        {
        }

        public override System.Collections.Generic.List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            System.Collections.Generic.List<DisplayActionBase> list = base.useThisCard(controller, input);
            PlayerBase playerBase = controller.dataModel.getPlayer(input.targetPlayerIndex);
            // Where GodDemonCard passes the caster index in this argument, this passes
            // int.MinValue. The resulting actions are appended after the base card's actions, so
            // they play after them.
            System.Collections.Generic.List<DisplayActionBase> collection = playerBase.buffCarrier.AddBuff(new GodAngelBuff(input.casterIndex, (int)(base.cardLevelExcel.param1), this.GetArea(), (int)(base.cardLevelExcel.param2), false), controller.dataModel, -2147483648, true);
            list.AddRange(collection);
            return list;
        }

        public override System.Collections.Generic.List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            // The check looks at the current player, not at input.targetPlayerIndex. So it decides
            // whether the card can be offered at all, not whether the target is valid.
            PlayerBase player = battleModel.getCurrentPlayer();
            //神情緒存在時，停止使用
            if (player.buffCarrier.CheckHasThisGodBuff(EGodType.Angel))
            {
                // An empty list means no candidate input exists, so the card cannot be chosen this
                // turn.
                return new System.Collections.Generic.List<UsingCardInput>();
            }
            return base.GetAllPossibleInput(battleModel, usecardInput);
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            PlayerBase player = battleModel.getPlayer(usecardInput.targetPlayerIndex);

            // The buff arguments must stay in step with useThisCard, or the model change and the
            // played card would diverge.
            System.Collections.Generic.List<DisplayActionBase> list = player.buffCarrier.AddBuffAIUse(new GodAngelBuff(usecardInput.casterIndex, (int)(base.cardLevelExcel.param1), GetArea(), (int)(base.cardLevelExcel.param2), false), battleModel, true);

            // Each returned action is executed straight on the model, in list order, so the buff
            // takes effect without going through a controller.
            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }
        }
    }
}
