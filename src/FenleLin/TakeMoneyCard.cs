/*
 * Moves money from the target player to the caster as a NormalDamage of param1 on the target and a
 * Heal of param1 on the caster. The target's anti-robbery check can cancel both, and its actions
 * are returned or executed either way. useThisCard returns the actions for display, while
 * PreExecuteAtModel builds the same pair and executes it on the model.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 老皮夾 - 使用者獲得卡片的兩倍卡稅
    /// </summary>
    public class TakeMoneyCard : AbstractRichCardBase
    {
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);

            BattleModel model = controller.dataModel;
            PlayerBase targetPlayer = model.getPlayer(input.targetPlayerIndex);
            List<DisplayActionBase> checkAntiRobDA;
            // CheckAbleToRob is the negation of CheckAntiRobbery, so true means the transfer goes
            // ahead.
            bool notAntiRobedYet = CheckAbleToRob(controller, input.casterIndex, input.targetPlayerIndex, input, out checkAntiRobDA);
            if (checkAntiRobDA.Count > 0)
            {
                displayActionList.AddRange(checkAntiRobDA);
            }

            // When the transfer is blocked, only the anti-robbery actions are returned and no
            // money moves.
            if (!notAntiRobedYet)
            {
                return displayActionList;
            }

            int value = (int)cardLevelExcel.param1;
            DamageData reduceMoneyDamageData = new DamageData()
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.TakeMoney,
                originValue = value,
                canBeAmplifie = false,
                casterIndex = input.casterIndex
            };
            // Starts from the same originValue as the loss; only the flags differ, with the gain
            // amplifiable and not defendable.
            DamageData recoverMoneyDamageData = new DamageData()
            {
                damageType = EDamageType.Heal,
                damageSource = EDamageSourceType.TakeMoney,
                originValue = value,
                canBeAmplifie = true,
                canBeDefense = false,
                casterIndex = input.casterIndex
            };

            // The target's loss is queued before the caster's gain.
            ReceiveDamageDA reduceMoneyDA = new ReceiveDamageDA(input.targetPlayerIndex, reduceMoneyDamageData, string.Empty);
            displayActionList.Add(reduceMoneyDA);
            ReceiveDamageDA recoverMoneyDA = new ReceiveDamageDA(input.casterIndex, recoverMoneyDamageData, string.Empty);
            displayActionList.Add(recoverMoneyDA);
            return displayActionList;
        }

        /// <summary>
        /// Only consults the anti-robbery check; unlike RobberyCard's method of the same name, it
        /// selects no cards.
        /// </summary>
        private bool CheckAbleToRob(BattleController controller, int casterIndex, int targetIndex, UsingCardInput input, out List<DisplayActionBase> checkAntiRobDA)
        {
            PlayerBase targetPlayer = controller.dataModel.getPlayer(targetIndex);
            bool checkAntiRobbery = targetPlayer.CheckAntiRobbery(casterIndex, out checkAntiRobDA);

            return !checkAntiRobbery;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            PlayerBase targetPlayer = battleModel.getPlayer(usecardInput.targetPlayerIndex);
            PlayerBase casterPlayer = battleModel.getCurrentPlayer();
            int value = (int)cardLevelExcel.param1;
            DamageData reduceMoneyDamageData = new DamageData()
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.TakeMoney,
                originValue = value,
                canBeAmplifie = false,
                casterIndex = usecardInput.casterIndex
            };
            DamageData recoverMoneyDamageData = new DamageData()
            {
                damageType = EDamageType.Heal,
                originValue = value,
                canBeAmplifie = true,
                canBeDefense = false,
                casterIndex = usecardInput.casterIndex
            };
            List<DisplayActionBase> displayActions = new List<DisplayActionBase>();
            ReceiveDamageDA reduceMoneyDA = new ReceiveDamageDA(usecardInput.targetPlayerIndex, reduceMoneyDamageData, string.Empty);
            displayActions.Add(reduceMoneyDA);
            ReceiveDamageDA recoverMoneyDA = new ReceiveDamageDA(usecardInput.casterIndex, recoverMoneyDamageData, string.Empty);
            displayActions.Add(recoverMoneyDA);
            List<DisplayActionBase> checkAntiRobDA;
            // When the target blocks, the whole list is replaced by the anti-robbery actions, so
            // neither transfer is executed.
            if (targetPlayer.CheckAntiRobbery(usecardInput.casterIndex, out checkAntiRobDA))
            {
                displayActions = checkAntiRobDA;
            }

            // Actions run in order: the loss on the target, then the gain on the caster, or the
            // anti-robbery actions in their place.
            for (int i = 0; i < displayActions.Count; i++)
            {
                displayActions[i].ExcuteOutside(battleModel);
            }
        }
    }
}
