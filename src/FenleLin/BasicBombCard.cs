/*
 * Drops a BasicBombNPC on the target slot, armed with NormalDamage from the Bomb source.
 * useThisCard returns the creation as a display action. PreExecuteAtModel performs the same
 * creation on a model.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
	public class BasicBombCard : AbstractRichCardBase
	{
		public BasicBombCard()
		{
		}

		public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
		{
			List<DisplayActionBase> list = base.useThisCard(controller, input);
			DamageData damageData = new DamageData();
			damageData.damageType = EDamageType.NormalDamage;
			damageData.damageSource = EDamageSourceType.Bomb;
			// The damage is param1 truncated toward zero by the int cast, so 8.9 becomes 8.
			damageData.originValue = (int)cardLevelExcel.param1;
			damageData.casterIndex = input.casterIndex;
			// The bomb takes its area from this card's GetArea, so the card level's area setting
			// decides how far it reaches.
			CreateNPCAtPosDA item = new CreateNPCAtPosDA(input.targetSlot, new BasicBombNPC(damageData, GetArea(), 3), input.casterIndex, 1);
			list.Add(item);
			return list;
		}

		public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
		{
			base.PreExecuteAtModel(battleModel, usecardInput);
			DamageData damageData = new DamageData();
			damageData.damageType = EDamageType.NormalDamage;
			damageData.damageSource = EDamageSourceType.Bomb;
			damageData.originValue = (int)cardLevelExcel.param1;
			damageData.casterIndex = usecardInput.casterIndex;
			CreateNPCAtPosDA createNPCAtPosDA = new CreateNPCAtPosDA(usecardInput.targetSlot, new BasicBombNPC(damageData, GetArea(), 3), usecardInput.casterIndex, 1);
			createNPCAtPosDA.ExcuteOutside(battleModel);
		}
	}
}
