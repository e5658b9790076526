/*
 * Grants an AntiRobbery buff at most once per carrier through this card. useThisCard puts the buff
 * on input.targetPlayerIndex and returns its display actions after the base ones. Both
 * GetAllPossibleInput and checkUsing block a second copy by checking the current player.
 * PreExecuteAtModel adds the buff to the current player directly with an AddBuffDA.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
	public class AntiRobberyCard : AbstractRichCardBase
	{
		public AntiRobberyCard()
		{
		}

		public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
		{
			List<DisplayActionBase> list = base.useThisCard(controller, input);
			PlayerBase player = controller.dataModel.getPlayer(input.targetPlayerIndex);
			List<DisplayActionBase> collection = player.buffCarrier.AddBuff(new AntiRobberyBuff(), controller.dataModel, int.MinValue, true);
			list.AddRange(collection);
			return list;
		}

		public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
		{
			PlayerBase currentPlayer = battleModel.getCurrentPlayer();
			// A current player who already carries AntiRobbery gets no candidate inputs rather
			// than a failing one.
			if (!currentPlayer.buffCarrier.CheckHasThisBuff(EBuffType.AntiRobbery))
			{
				return base.GetAllPossibleInput(battleModel, usecardInput);
			}
			return new List<UsingCardInput>();
		}

		public override GameOPResultCode checkUsing(BattleController controller, UsingCardInput useCardInput)
		{
			PlayerBase currentPlayer = controller.dataModel.getCurrentPlayer();
			if (currentPlayer.buffCarrier.CheckHasThisBuff(EBuffType.AntiRobbery))
			{
				// A repeat play is rejected with the same result code that the other buff cards in
				// this set use.
				return GameOPResultCode.BattleCard_AlreadyHaveSecret;
			}
			return base.checkUsing(controller, useCardInput);
		}

		public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
		{
			base.PreExecuteAtModel(battleModel, usecardInput);
			PlayerBase currentPlayer = battleModel.getCurrentPlayer();
			AbilityBuffBase abilityBuffBase = new AntiRobberyBuff();
			// The AddBuffDA takes the carrier's next counter, read right before the action
			// executes on the model.
			int nextCounter = currentPlayer.buffCarrier.GetNextCounter();
			AddBuffDA addBuffDA = new AddBuffDA(currentPlayer.playerIndex, nextCounter, abilityBuffBase);
			addBuffDA.ExcuteOutside(battleModel);
		}
	}
}
