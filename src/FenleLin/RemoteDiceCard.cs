/*
 * Lets a player choose a die value for the target player. The value travels in otherParam1, and
 * GetAllPossibleInput offers the six choices. useThisCard queues an ApplyDiceBuffDA with that
 * value, and PreExecuteAtModel executes the same action directly on the model.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 拉式父魔術 - 使用者指定的自己下回合骰子數
    /// 類似夢工廠 - 骰子增幅
    /// 類似存檔頁面 - 6 狀態
    /// </summary>
    public class RemoteDiceCard : AbstractRichCardBase
    {
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);
            List<DiceBuff> diceBuffs = new List<DiceBuff>();
            // otherParam1 is used as the fixed die value, which is 1 to 6 when it comes from
            // GetAllPossibleInput.
            int fixDice = input.otherParam1;

            diceBuffs.Add(new DiceBuff(fixDice));
            displayActionList.Add(new ApplyDiceBuffDA(input.targetPlayerIndex, diceBuffs));

            return displayActionList;
        }

        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            List<UsingCardInput> newUseCardInputList = new List<UsingCardInput>();

            // Produces one input per die face, six in all, each a copy of the given input.
            for (int i = 1; i <= 6; i++)
            {
                UsingCardInput newUseCardInput = usecardInput.Copy();
                newUseCardInput.otherParam1 = i;
                newUseCardInputList.Add(newUseCardInput);
            }

            return newUseCardInputList;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            int fixDice = usecardInput.otherParam1;
            List<DiceBuff> diceBuffs = new List<DiceBuff>();

            diceBuffs.Add(new DiceBuff(fixDice));
            ApplyDiceBuffDA diceBuffDA = new ApplyDiceBuffDA(usecardInput.targetPlayerIndex, diceBuffs);

            // ExcuteOutside applies the buff to the model at once instead of returning it for
            // display.
            diceBuffDA.ExcuteOutside(battleModel);
        }
    }
}
