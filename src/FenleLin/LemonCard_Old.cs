
/*
 * Gives the targeted player a FatigueBombBuff built from this card and queues a FatigueBomb
 * performance on that player's active skill card. This card deals no damage directly.
 */
namespace FenleLin
{
    public class LittleLemon_ChCard_Old : CharacterActiveSkillCardBase
    {
        public LittleLemon_ChCard_Old()
        {
        }

        public override System.Collections.Generic.List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            System.Collections.Generic.List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
            // Returns null when the skill is not usable, after the base implementation has run.
            if (!IsSkillUsable)
            {
                return null;
            }

            PlayerBase playerBase = controller.dataModel.getPlayer(input.targetPlayerIndex);

            // Added with int.MinValue and true. The buff's actions come before the performance in
            // the list.
            System.Collections.Generic.List<DisplayActionBase> action2 = playerBase.buffCarrier.AddBuff(new FatigueBombBuff(this, EBuffType.FatigueBomb),
                                                                  controller.dataModel, int.MinValue,true);
            list.AddRange(action2);
                
            //创建并初始化表演动作
            PerformanceDA performance = new PerformanceDA(playerBase.activeSkillCard.cardBaseExcel.ID, playerBase.playerIndex
                    , CharacterEvent.CardUseDefault,ESpecialEffect.FatigueBomb.ToString());
            list.Add(performance);

            return list;
        }
    }
}
