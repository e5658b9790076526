/*
 * Removes mana from the target player. param1 is negated, so a param1 of 3 yields a ModifyManaDA
 * of -3 with source Card, appended after the base actions.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class WildFireCard : AbstractRichCardBase
    {
        public WildFireCard()
        {
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.useThisCard(controller, input);
            list.Add(new ModifyManaDA(input.targetPlayerIndex, (int)this.cardLevelExcel.param1 * -1, EModifyManaSourceType.Card, false, false));
            return list;
        }
    }
}
