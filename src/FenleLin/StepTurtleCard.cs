/*
 * Applies two DiceBuff entries of value 1 to the target player. useThisCard queues them as an
 * ApplyDiceBuffDA for display, and PreExecuteAtModel executes the same action on the model.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 龜速 - 下回合減速
    /// </summary>
    public class StepTurtleCard : AbstractRichCardBase
    {
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);
            List<DiceBuff> diceBuffs = new List<DiceBuff>();

            diceBuffs.Add(new DiceBuff(1));
            diceBuffs.Add(new DiceBuff(1));
            displayActionList.Add(new ApplyDiceBuffDA(input.targetPlayerIndex, diceBuffs));

            return displayActionList;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            // Must match useThisCard, so the same two entries of value 1 are built again here.
            List<DiceBuff> diceBuffs = new List<DiceBuff>();
            diceBuffs.Add(new DiceBuff(1));
            diceBuffs.Add(new DiceBuff(1));
            ApplyDiceBuffDA diceBuffDA = new ApplyDiceBuffDA(usecardInput.targetPlayerIndex, diceBuffs);

            diceBuffDA.ExcuteOutside(battleModel);
        }
    }
}
