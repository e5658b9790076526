/*
 * Character skill that grants the current player one of three god buffs at random. The first use
 * builds a cached dictionary of angel, wealth and fortune buffs from the caster's matching god
 * cards, with roundCount taken from param1. Every use then picks an entry by position using the
 * second random value. UseActiveSkill returns the buff's display actions, and PreExecuteAtModel
 * runs them on the model.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
	public class UncleTuu_ChCard : CharacterActiveSkillCardBase
	{
		/// <summary>
		/// Round length for the god buffs. SetGodDic reads it, so it has to be set before the
		/// dictionary is built.
		/// </summary>
		private int roundCount;

		/// <summary>
		/// The dictionary is built once and reused, so later uses add the same buff instances and
		/// do not pick up a changed param1.
		/// </summary>
		private Dictionary<int, AbilityBuffBase> godDic;

		private List<EGodType> godKeyList;

		public UncleTuu_ChCard()
		{
			List<EGodType> list = new List<EGodType>();
			list.Add(EGodType.Angel);
			list.Add(EGodType.Fortune);
			list.Add(EGodType.Wealth);
			this.godKeyList = list;
		}

		public override int getRandomRequireCount()
		{
			return 2;
		}

		public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
		{
			List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
			if (!IsSkillUsable)
			{
				return null;
			}
			this.roundCount = (int)cardLevelExcel.param1;
			if (this.godDic == null)
			{
				this.SetGodDic(controller.dataModel, input);
			}
			// The index is a position in the key list, not a key. With three entries and a random
			// value of 0.5 it is floor(1.5) = 1, the second key. The random value must stay below
			// 1 to keep the index inside the list.
			int index = (int)System.Math.Floor((double)this.godDic.Count * input.randomValues[1]);
			AbilityBuffBase abilityBuffBase;
			if (this.godDic.TryGetValue(System.Linq.Enumerable.ToList<int>(this.godDic.Keys)[index], out abilityBuffBase))
			{
				// The buff goes to the current player, while SetGodDic read the god cards of
				// input.casterIndex.
				List<DisplayActionBase> collection = controller.dataModel.getCurrentPlayer().buffCarrier.AddBuff(abilityBuffBase, controller.dataModel, int.MinValue, true);
				list.AddRange(collection);
			}
			return list;
		}

		private void SetGodDic(BattleModel dataModel, UsingCardInput input)
		{
			// The buffs are configured from these cards' own level parameters, and the angel buff
			// also takes that card's area.
			AbstractRichCardBase angelCard = dataModel.getPlayer(input.casterIndex).GetPlayerCardByID(GameDefinitions.Instance.CARD_ID_GodAngel);
			AbstractRichCardBase wealthCard = dataModel.getPlayer(input.casterIndex).GetPlayerCardByID(GameDefinitions.Instance.CARD_ID_GodWealth);
			AbstractRichCardBase fortuneCard = dataModel.getPlayer(input.casterIndex).GetPlayerCardByID(GameDefinitions.Instance.CARD_ID_GodFortune);
			Dictionary<int, AbilityBuffBase> dictionary = new Dictionary<int, AbilityBuffBase>();
			dictionary.Add(0, new GodAngelBuff(input.casterIndex, this.roundCount, angelCard.GetArea(), angelCard.cardLevelExcel.param2, true));
			dictionary.Add(2, new GodWealthBuff(input.casterIndex, this.roundCount, (int)wealthCard.cardLevelExcel.param2, (int)wealthCard.cardLevelExcel.param3, true));
			dictionary.Add(3, new GodFortuneBuff(input.casterIndex, this.roundCount, (int)fortuneCard.cardLevelExcel.param2, true));
			this.godDic = dictionary;
		}

		public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
		{
			base.PreExecuteAtModel(battleModel, usecardInput);
			List<DisplayActionBase> list = new List<DisplayActionBase>();
			this.roundCount = (int)cardLevelExcel.param1;
			if (this.godDic == null)
			{
				this.SetGodDic(battleModel, usecardInput);
			}
			int nextInt = (int)System.Math.Floor((double)this.godDic.Count * usecardInput.randomValues[1]);
			AbilityBuffBase abilityBuffBase;
			if (this.godDic.TryGetValue(System.Linq.Enumerable.ToList<int>(this.godDic.Keys)[nextInt], out abilityBuffBase))
			{
				List<DisplayActionBase> collection = battleModel.getCurrentPlayer().buffCarrier.AddBuff(abilityBuffBase, battleModel, int.MinValue, true);
				list.AddRange(collection);
			}
			for (int i = 0; i < list.Count; i++)
			{
				list[i].ExcuteOutside(battleModel);
			}
		}
	}
}
