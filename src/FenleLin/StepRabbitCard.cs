/*
 * Queues one ApplyDiceBuffDA on the target player that holds two DiceBuff entries of value 6.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 兔飛猛進 - 讓自己下回合骰子數變 2N
    /// </summary>
    public class StepRabbitCard : AbstractRichCardBase
    {
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);
            List<DiceBuff> diceBuffs = new List<DiceBuff>();

            // Both entries go into the same list, so a single action carries them.
            diceBuffs.Add(new DiceBuff(6));
            diceBuffs.Add(new DiceBuff(6));
            displayActionList.Add(new ApplyDiceBuffDA(input.targetPlayerIndex, diceBuffs));

            return displayActionList;
        }
    }
}
