/*
 * BabyKing's active skill puts a GodDemonBuff on every player whose race differs from the
 * caster's. UseActiveSkill builds display actions for those players, and PreExecuteAtModel runs
 * the same actions on a BattleModel. Both paths build the buff on first use and then reuse that
 * one instance for every target and every later use.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using System.Linq;

namespace FenleLin
{
    public class BabyKing_ChCard : CharacterActiveSkillCardBase
    {
        /// <summary>
        /// Built lazily on first use and then kept, so all targets, and every later cast by this
        /// card, receive this same buff object.
        /// </summary>
        GodDemonBuff godDemonBuff;

        public BabyKing_ChCard() : base()
        {

        }

        public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> das = base.UseActiveSkill(controller, input);
            if (!IsSkillUsable)
                return null;

            PlayerBase caster = controller.dataModel.getPlayer(input.casterIndex);
            List<PlayerBase> targets = new List<PlayerBase>();
            // Players of the caster's own race, the caster included, are skipped.
            targets.AddRange(controller.dataModel.players.Where(x => x.info.belongRace != caster.info.belongRace));
            if (godDemonBuff == null)
            {
                godDemonBuff = GetDemonBuff(controller.dataModel, input as UsingCardInput);
            }
            foreach (var target in targets)
            {
                var tmpDas = target.buffCarrier.AddBuff(godDemonBuff, controller.dataModel);
                das.AddRange(tmpDas);
            }

            return das;
        }

        private GodDemonBuff GetDemonBuff(BattleModel dataModel, UsingCardInput input)
        {
            // Reads the caster's card with the GodDemon card ID, whose area and param2 feed into
            // the buff.
            AbstractRichCardBase godCard = dataModel.getPlayer(input.casterIndex).GetPlayerCardByID(GameDefinitions.Instance.CARD_ID_GodDemon);
            // The buff carries the caster index, this skill's param1, and the GodDemon card's area
            // and param2.
            return new GodDemonBuff(input.casterIndex, (int)cardLevelExcel.param1, godCard.GetArea(), (int)godCard.cardLevelExcel.param2, true);
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);


            PlayerBase caster = battleModel.getPlayer(usecardInput.casterIndex);
            List<PlayerBase> targets = new List<PlayerBase>();
            targets.AddRange(battleModel.players.Where(x => x.info.belongRace != caster.info.belongRace));
            if (godDemonBuff == null)
            {
                godDemonBuff = GetDemonBuff(battleModel, usecardInput);
            }
            List<DisplayActionBase> das = new List<DisplayActionBase>();
            foreach (var target in targets)
            {
                var tmpDas = target.buffCarrier.AddBuff(godDemonBuff, battleModel);
                das.AddRange(tmpDas);
            }
            // The actions are executed right away against the model instead of being returned for
            // display.
            for (int i = 0; i < das.Count; i++)
            {
                das[i].ExcuteOutside(battleModel);
            }
        }
    }
}
