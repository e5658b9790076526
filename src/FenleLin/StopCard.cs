/*
 * Applies a single DiceBuff of value 0 to the target player. useThisCard queues it as an
 * ApplyDiceBuffDA for display, and PreExecuteAtModel executes the same action on the model.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 伸手招財 - 下回合骰子不動
    /// </summary>
    public class StopCard : AbstractRichCardBase
    {
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);
            List<DiceBuff> diceBuffs = new List<DiceBuff>();

            diceBuffs.Add(new DiceBuff(0));
            displayActionList.Add(new ApplyDiceBuffDA(input.targetPlayerIndex, diceBuffs));

            return displayActionList;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            List<DiceBuff> diceBuffs = new List<DiceBuff>();
            diceBuffs.Add(new DiceBuff(0));
            ApplyDiceBuffDA diceBuffDA = new ApplyDiceBuffDA(usecardInput.targetPlayerIndex, diceBuffs);

            // Executing here changes the model at once; nothing is returned for display.
            diceBuffDA.ExcuteOutside(battleModel);
        }
    }
}
