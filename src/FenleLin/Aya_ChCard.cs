/*
 * Aya's active skill puts a SleepWalkBuff on the chosen target player. UseActiveSkill returns the
 * display actions for a real battle, including a SleepWalk performance on the target.
 * PreExecuteAtModel applies the same buff straight onto a BattleModel. GetAllPossibleInput offers
 * no input while the target already sleepwalks.
 */
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine;


namespace FenleLin
{
    public class Aya_ChCard : CharacterActiveSkillCardBase
    {
        public Aya_ChCard() : base()
        {

        }
        public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            // The base call adds the skill-use and cut-in actions; this method then appends its
            // own actions to that list.
            List<DisplayActionBase> das = base.UseActiveSkill(controller, input);
            if (!IsSkillUsable)
                return null;
            PlayerBase target = controller.dataModel.getPlayer(input.targetPlayerIndex);
            // The buff's value comes from param1 of this card's level row.
            var tmpDas = target.buffCarrier.AddBuff(new SleepWalkBuff((int)cardLevelExcel.param1), controller.dataModel);
            das.AddRange(tmpDas);

            // Keyed by the target's own active-skill card ID, so the SleepWalk event plays on the
            // target's character.
            PerformanceDA pDA = new PerformanceDA(target.activeSkillCard.cardBaseExcel.ID, target.playerIndex, CharacterEvent.SleepWalk);
            das.Add(pDA);
            return das;
        }

        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            var tmpTarget = battleModel.getPlayer(usecardInput.targetPlayerIndex);
            // An empty list means no valid input, so the skill can't be offered again on an
            // already sleepwalking target.
            if (tmpTarget.buffCarrier.CheckHasThisBuff( EBuffType.SleepWalk ) )
            {
                return new List<UsingCardInput>();
            }
            return base.GetAllPossibleInput(battleModel, usecardInput);
        }


        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            PlayerBase target = battleModel.getPlayer(usecardInput.targetPlayerIndex);

            // Unlike UseActiveSkill, no cut-in or performance action is added here; only the buff
            // actions are built and then executed on the model.
            List<DisplayActionBase> das = new List<DisplayActionBase>();
            var tmpDas = target.buffCarrier.AddBuff(new SleepWalkBuff((int)cardLevelExcel.param1), battleModel);
            das.AddRange(tmpDas);

            for ( int i = 0; i < das.Count; i++)
            {
                das[i].ExcuteOutside(battleModel);
            }
        }
    }
}
