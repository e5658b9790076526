/*
 * Card with no effect of its own: useThisCard returns exactly the actions the base class produces
 * and adds nothing.
 */
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class BlankCard : AbstractRichCardBase
    {
        public BlankCard() : base()
        {
            
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);

            

            return dabsToReturn;
        }
    }
}
