/*
 * Character skill that attaches a TimeBombBuff to the target player. The buff is configured from
 * the card level's param1 and param2, the caster index and the card's area. UseActiveSkill returns
 * the buff's display actions after the base ones. PreExecuteAtModel gathers the same actions and
 * runs each one against the model.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
	public class PrincessSarah_ChCard : CharacterActiveSkillCardBase
	{
		public PrincessSarah_ChCard()
		{
		}

		public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
		{
			List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
			// The base call runs before this check, and an unusable skill returns null rather than
			// an empty list, so callers must handle null.
			if (!IsSkillUsable)
			{
				return null;
			}
			PlayerBase player = controller.dataModel.getPlayer(input.targetPlayerIndex);
			DistanceStruct area = GetArea();
			// Both params are truncated to int before the buff gets them, and the buff also keeps
			// the caster index of whoever played the skill.
			List<DisplayActionBase> collection = player.buffCarrier.AddBuff(new TimeBombBuff((int)cardLevelExcel.param1, (int)cardLevelExcel.param2, input.casterIndex, area, "PrincessSarah_Ultimate"), controller.dataModel, int.MinValue, true);
			list.AddRange(collection);
			return list;
		}

		public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
		{
			base.PreExecuteAtModel(battleModel, usecardInput);
			List<DisplayActionBase> list = new List<DisplayActionBase>();
			PlayerBase player = battleModel.getPlayer(usecardInput.targetPlayerIndex);
			DistanceStruct area = GetArea();
			List<DisplayActionBase> collection = player.buffCarrier.AddBuff(new TimeBombBuff((int)cardLevelExcel.param1, (int)cardLevelExcel.param2, usecardInput.casterIndex, area, "PrincessSarah_Ultimate"), battleModel, int.MinValue, true);
			list.AddRange(collection);
			// Each action returned by AddBuff is also executed on battleModel, in the order
			// AddBuff produced them.
			for (int i = 0; i < list.Count; i++)
			{
				list[i].ExcuteOutside(battleModel);
			}
		}
	}
}
