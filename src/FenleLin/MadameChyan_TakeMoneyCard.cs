/*
 * Card that takes an amount from a target player and gives the same amount to the caster, unless
 * the target's anti-robbery check stops it. useThisCard builds display actions for the controller.
 * PreExecuteAtModel builds the same effects and applies them directly to a BattleModel through
 * ExcuteOutside.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class MadameChyan_TakeMoneyCard : AbstractRichCardBase
    {
        public MadameChyan_TakeMoneyCard()
        {
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.useThisCard(controller, input);
            BattleModel dataModel = controller.dataModel;
            PlayerBase player = dataModel.getPlayer(input.casterIndex);
            PlayerBase player2 = dataModel.getPlayer(input.targetPlayerIndex);
            List<DisplayActionBase> list2;
            // Whatever actions the anti-robbery check produces are appended before the damage and
            // heal, whether or not the robbery goes ahead.
            bool flag = this.CheckAbleToRob(controller, input.casterIndex, input.targetPlayerIndex, input, out list2);
            if (list2.Count > 0)
            {
                list.AddRange(list2);
            }
            if (flag)
            {
                // Both amounts come from param1 truncated to int. For example, a param1 of 30
                // gives 30 TakeMoney damage to the target and a 30 heal to the caster.
                int num = (int)this.cardLevelExcel.param1;
                DamageData damageData = new DamageData
                {
                    damageType = EDamageType.NormalDamage,
                    damageSource = EDamageSourceType.TakeMoney,
                    originValue = num,
                    canBeAmplifie = false,
                    casterIndex = input.casterIndex
                };
                // The loss cannot be amplified, while the heal can be amplified but not defended
                // against.
                DamageData damageData2 = new DamageData
                {
                    damageType = EDamageType.Heal,
                    originValue = num,
                    canBeAmplifie = true,
                    canBeDefense = false,
                    casterIndex = input.casterIndex
                };
                ReceiveDamageDA value = new ReceiveDamageDA(input.targetPlayerIndex, damageData, string.Empty);
                list.Add(value);
                ReceiveDamageDA value2 = new ReceiveDamageDA(input.casterIndex, damageData2, string.Empty);
                list.Add(value2);
            }
            return list;
        }

        private bool CheckAbleToRob(BattleController controller, int casterIndex, int targetIndex, UsingCardInput input, out List<DisplayActionBase> checkAntiRobDA)
        {
            PlayerBase player = controller.dataModel.getPlayer(targetIndex);
            // CheckAntiRobbery returns true when the target blocks the robbery, so the result is
            // inverted: true here means the robbery may proceed.
            bool result = player.CheckAntiRobbery(casterIndex, out checkAntiRobDA);
            return !result;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            List<DisplayActionBase> list = new List<DisplayActionBase>();
            PlayerBase player = battleModel.getPlayer(usecardInput.casterIndex);
            PlayerBase player2 = battleModel.getPlayer(usecardInput.targetPlayerIndex);
            int num = (int)this.cardLevelExcel.param1;
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.TakeMoney,
                originValue = num,
                canBeAmplifie = false,
                casterIndex = usecardInput.casterIndex
            };
            DamageData damageData2 = new DamageData
            {
                damageType = EDamageType.Heal,
                originValue = num,
                canBeAmplifie = true,
                canBeDefense = false,
                casterIndex = usecardInput.casterIndex
            };
            ReceiveDamageDA value = new ReceiveDamageDA(usecardInput.targetPlayerIndex, damageData, string.Empty);
            list.Add(value);
            ReceiveDamageDA value2 = new ReceiveDamageDA(usecardInput.casterIndex, damageData2, string.Empty);
            list.Add(value2);
            List<DisplayActionBase> checkAntiRobDA;
            // On this path the check's actions replace the damage and heal entirely when the
            // robbery is blocked, and are dropped when it is not.
            if (player2.CheckAntiRobbery(usecardInput.casterIndex, out checkAntiRobDA))
            {
                list = checkAntiRobDA;
            }
            // Applies each action to the model in list order.
            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }
        }
    }
}
