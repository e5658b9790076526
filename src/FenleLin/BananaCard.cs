/*
 * Places a banana NPC that carries a damage payload on the chosen slot. useThisCard returns the
 * creation as a display action. PreExecuteAtModel builds an equivalent NPC and executes the
 * creation directly on the given model.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
	public class BananaCard : AbstractRichCardBase
	{
		public BananaCard()
		{
		}

		public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
		{
			List<DisplayActionBase> list = base.useThisCard(controller, input);
			DamageData damageData = new DamageData();
			damageData.damageType = EDamageType.NormalDamage;
			damageData.damageSource = EDamageSourceType.Banana;
			// The int cast truncates param1, so a level value of 12.7 gives a base of 12.
			damageData.originValue = (int)cardLevelExcel.param1;
			damageData.casterIndex = input.casterIndex;
			// The NPC goes on input.targetSlot and is created on behalf of input.casterIndex.
			CreateNPCAtPosDA item = new CreateNPCAtPosDA(input.targetSlot, new BananaNPC(damageData), input.casterIndex, 1);
			list.Add(item);
			return list;
		}

		public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
		{
			base.PreExecuteAtModel(battleModel, usecardInput);
			DamageData damageData = new DamageData();
			damageData.damageType = EDamageType.NormalDamage;
			damageData.damageSource = EDamageSourceType.TrapFire;
			damageData.originValue = (int)cardLevelExcel.param1;
			damageData.casterIndex = usecardInput.casterIndex;
			CreateNPCAtPosDA createNPCAtPosDA = new CreateNPCAtPosDA(usecardInput.targetSlot, new BananaNPC(damageData), usecardInput.casterIndex, 1);
			// Executing against battleModel changes that model at once, and nothing is returned to
			// the caller.
			createNPCAtPosDA.ExcuteOutside(battleModel);
		}
	}
}
