/*
 * Character skill that triggers the stay effect of a wonder the current player owns, without
 * upgrading it. GetAllPossibleInput validates the target slot and stores the linked wonder id in
 * otherParam1. UseActiveSkill and PreExecuteAtModel both read that id back, so their inputs need
 * the id that the validator writes.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
	public class Richmond_ChCard : CharacterActiveSkillCardBase
	{
		public Richmond_ChCard()
		{
		}

		public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
		{
			List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
			if (!IsSkillUsable)
			{
				return null;
			}
			SundryObjectBase sundryObject = controller.dataModel.mapData.GetSundryObject(input.otherParam1);
			// The hard cast throws if otherParam1 does not name a WonderSundry.
			WonderSundry wonderSundry = (WonderSundry) sundryObject;
			PlayerBase player = controller.dataModel.getPlayer(input.casterIndex);
			// The stay effect runs for input.casterIndex, and its display actions follow the base
			// ones.
			list.AddRange(wonderSundry.OnPlayerStay_WithoutUpgrade(player, controller.dataModel));
			return list;
		}

		public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
		{
			PlayerBase currentPlayer = battleModel.getCurrentPlayer();
			MapGridSlot mapGridSlot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
			MapSlotEffectBase slotEffect = mapGridSlot.slotEffect;
			// The type comparison is exact, so subclasses of MapSlotEffect_Wonder are rejected as
			// well.
			if (slotEffect.GetType() != typeof(MapSlotEffect_Wonder))
			{
				return new List<UsingCardInput>();
			}
			int linkWonderId = ((MapSlotEffect_Wonder)slotEffect).linkWonderId;
			WonderSundry wonderObject = battleModel.mapData.GetWonderObject(linkWonderId);
			if (wonderObject == null)
			{
				return new List<UsingCardInput>();
			}
			// An empty wonder, a level-0 wonder or one owned by another player gives no inputs.
			if (wonderObject.wonderType == EWonderType.Empty || wonderObject.level == 0 || wonderObject.ownerPlayer != currentPlayer.playerIndex)
			{
				return new List<UsingCardInput>();
			}
			// The caller's input object is modified in place, and the base receives it with the id
			// already set.
			usecardInput.otherParam1 = linkWonderId;
			return base.GetAllPossibleInput(battleModel, usecardInput);
		}

		public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
		{
			base.PreExecuteAtModel(battleModel, usecardInput);
			List<DisplayActionBase> list = new List<DisplayActionBase>();
			SundryObjectBase sundryObject = battleModel.mapData.GetSundryObject(usecardInput.otherParam1);
			WonderSundry wonderSundry = (WonderSundry) sundryObject;
			PlayerBase player = battleModel.getPlayer(usecardInput.casterIndex);
			list.AddRange(wonderSundry.OnPlayerStay_WithoutUpgrade(player, battleModel));
			for (int i = 0; i < list.Count; i++)
			{
				list[i].ExcuteOutside(battleModel);
			}
		}
	}
}
