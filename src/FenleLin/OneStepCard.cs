/*
 * Applies a single DiceBuff(1) to the target player, both in useThisCard and directly on the model
 * in PreExecuteAtModel. The two paths build the same one-element list.
 */
namespace FenleLin
{
    //烏龜卡
    public class OneStepCard : AbstractRichCardBase
    {
        public OneStepCard()
        {
        }

        public override System.Collections.Generic.List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            System.Collections.Generic.List<DisplayActionBase> list = base.useThisCard(controller, input);

            System.Collections.Generic.List<DiceBuff> list2 = new System.Collections.Generic.List<DiceBuff>();
            // The list holds exactly one DiceBuff, with value 1.
            list2.Add(new DiceBuff(1));

            list.Add(new ApplyDiceBuffDA(input.targetPlayerIndex, list2));
            return list;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            System.Collections.Generic.List<DiceBuff> list = new System.Collections.Generic.List<DiceBuff>();
            list.Add(new DiceBuff(1));

            ApplyDiceBuffDA applyDiceBuffDA = new ApplyDiceBuffDA(usecardInput.targetPlayerIndex, list);
            // Executing the action outside the controller changes the model directly, matching
            // what useThisCard queues.
            applyDiceBuffDA.ExcuteOutside(battleModel);
        }
    }
}
