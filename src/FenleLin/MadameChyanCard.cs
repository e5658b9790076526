/*
 * Takes a share of the caster's own current life from the target as damage and heals the caster by
 * the same amount, unless the target's anti-robbery check blocks it. UseActiveSkill always adds
 * the anti-robbery actions and stops there when blocked. PreExecuteAtModel builds the damage and
 * heal first, replaces them with the anti-robbery actions when blocked, and runs whichever list
 * remains on the model.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class MadameChyan_ChCard : CharacterActiveSkillCardBase
    {
        public MadameChyan_ChCard()
        {
        }

        public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
            if (!IsSkillUsable)
            {
                return null;
            }
            BattleModel dataModel = controller.dataModel;
            PlayerBase player = dataModel.getPlayer(input.casterIndex);
            PlayerBase player2 = dataModel.getPlayer(input.targetPlayerIndex);


            List<DisplayActionBase> action;
            // The check runs before any amount is computed, and its output actions are kept
            // whether or not it blocks.
            bool flag = player2.CheckAntiRobbery(input.casterIndex, out action);
            list.AddRange(action);

            if (flag)
            {
                return list;
            }

            // The amount depends on the caster's life, not the target's, and is truncated. 300
            // life with param1 20 gives 300 * 20 / 100 = 60.
            int value = (int)((float)player.currentLife * this.cardLevelExcel.param1 / 100f);
            // The damage to the target cannot be amplified, while the matching heal below can.
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.CharacterSkill,
                originValue = value,
                canBeAmplifie = false,
                casterIndex = input.casterIndex
            };

            // canBeDefense is false, so defence does not reduce the heal.
            DamageData damageData2 = new DamageData
            {
                damageType = EDamageType.Heal,
                damageSource = EDamageSourceType.CharacterSkill,
                originValue = value,
                canBeAmplifie = true,
                canBeDefense = false,
                casterIndex = input.casterIndex
            };


            ReceiveDamageDA item = new ReceiveDamageDA(input.targetPlayerIndex, damageData, string.Empty);
            list.Add(item);

            ReceiveDamageDA item2 = new ReceiveDamageDA(input.casterIndex, damageData2, string.Empty);
            list.Add(item2);
            return list;
        }

        /// <summary>
        /// Here the damage is tagged EDamageSourceType.TakeMoney and the heal sets no source.
        /// </summary>
        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            List<DisplayActionBase> list = new List<DisplayActionBase>();
            BattleModel dataModel = battleModel;
            PlayerBase player = dataModel.getPlayer(usecardInput.casterIndex);
            PlayerBase player2 = dataModel.getPlayer(usecardInput.targetPlayerIndex);
            int value = (int)((float)player.currentLife * this.cardLevelExcel.param1 / 100f);
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.TakeMoney,
                originValue = value,
                canBeAmplifie = false,
                casterIndex = usecardInput.casterIndex
            };

            DamageData damageData2 = new DamageData
            {
                damageType = EDamageType.Heal,
                originValue = value,
                canBeAmplifie = true,
                canBeDefense = false,
                casterIndex = usecardInput.casterIndex
            };


            ReceiveDamageDA item = new ReceiveDamageDA(usecardInput.targetPlayerIndex, damageData, string.Empty);
            list.Add(item);

            ReceiveDamageDA item2 = new ReceiveDamageDA(usecardInput.casterIndex, damageData2, string.Empty);
            list.Add(item2);
            List<DisplayActionBase> action;
            // When the check blocks, the whole list is replaced so only the anti-robbery actions
            // run. When it does not block, those actions are dropped and only the damage and heal
            // run.
            if (player2.CheckAntiRobbery(usecardInput.casterIndex, out action))
            {
                list = action;
            }



            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }

        }
    }
}
