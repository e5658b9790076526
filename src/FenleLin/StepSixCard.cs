/*
 * Applies one DiceBuff of value 6 to the target player. useThisCard queues it as an
 * ApplyDiceBuffDA for display, and PreExecuteAtModel executes the same action on the model.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 850步數6 - 速度模式 變為兩倍
    /// 漆彈 - 骰子改為固定數
    /// </summary>
    public class StepSixCard : AbstractRichCardBase
    {
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);
            List<DiceBuff> diceBuffs = new List<DiceBuff>();

            diceBuffs.Add(new DiceBuff(6));
            displayActionList.Add(new ApplyDiceBuffDA(input.targetPlayerIndex, diceBuffs));

            return displayActionList;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            List<DiceBuff> diceBuffs = new List<DiceBuff>();
            diceBuffs.Add(new DiceBuff(6));
            ApplyDiceBuffDA diceBuffDA = new ApplyDiceBuffDA(usecardInput.targetPlayerIndex, diceBuffs);

            // Executing here updates the model at once instead of returning the action.
            diceBuffDA.ExcuteOutside(battleModel);
        }
    }
}
