/*
 * Deals normal damage to the target player, with an amount that depends on how far the battle has
 * progressed. The damage is amplifiable and defendable, and it is attributed to the caster. No
 * PreExecuteAtModel override exists here.
 */
namespace FenleLin
{
    //雷射卡
    public class LaserCard : AbstractRichCardBase
    {
        public LaserCard()
        {
        }

        public override System.Collections.Generic.List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            System.Collections.Generic.List<DisplayActionBase> list = base.useThisCard(controller, input);
            // The amount is param1 while turnCount is at most param2, and param3 afterwards. For
            // example, with param2 = 5, turn 5 uses param1 and turn 6 uses param3.
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                originValue = (controller.dataModel.turnCount <= (int)base.cardLevelExcel.param2) ? ((int)base.cardLevelExcel.param1) : ((int)base.cardLevelExcel.param3),
                damageSource = EDamageSourceType.Other,
                canBeAmplifie = true,
                canBeDefense = true,
                casterIndex = input.casterIndex
            };
            list.Add(new ReceiveDamageDA(input.targetPlayerIndex, damageData, string.Empty));
            return list;
        }
    }
}
