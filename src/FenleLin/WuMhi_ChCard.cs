/*
 * Character skill that sends a lion along the path in front of the target slot, in the caster's
 * facing direction, damaging opposing players it reaches. UseActiveSkill builds one
 * WuMhiActiveSkillDA that holds the lion's appearance, its per-step moves, explosions and hits,
 * and a closing teleport. PreExecuteAtModel applies only the damage actions to the model.
 * GetAllPossibleInput offers the skill only when the opponent stands on that path.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
	public class WuMhi_ChCard : CharacterActiveSkillCardBase
	{
		public WuMhi_ChCard()
		{
		}

		public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
		{
			List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
			if (!IsSkillUsable)
			{
				return null;
			}
			DamageData damageData = new DamageData();
			damageData.damageSource = EDamageSourceType.CharacterSkill;
			damageData.damageType = EDamageType.NormalDamage;
			// Every hit reuses this damageData, so each player struck takes param1 truncated to
			// int.
			damageData.originValue = (int)cardLevelExcel.param1;
			damageData.casterIndex = input.casterIndex;

			DistanceStruct area = GetArea();
			MapGridSlot mapGridSlot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
			PlayerBase player = controller.dataModel.getPlayer(input.casterIndex);
			// The path comes from the target coordinate, the caster's direction and the card's
			// area. The indexing below assumes the path has at least one slot.
			List<MapGridSlot> allowPosition = MapDistanceComputer.GetAllowPosition_Front(controller.dataModel.mapData, mapGridSlot.GetCoordinate, player.currentDirection, area);
			List<DisplayActionBase> lionActions = new List<DisplayActionBase>();
			// The lion first appears on allowPosition[0], and a player already standing there is
			// hit before any movement.
			PerformanceDA lionDA = new PerformanceDA("KingOfAnimel", allowPosition.GetRange(0, 1));
			lionActions.Add(lionDA);
			foreach (PlayerBase current in controller.dataModel.players)
			{
				// A player is hit only if it is not the caster, is on the map, and belongs to
				// another race, unless IS_TEAMKILL lets teammates be hit too.
				if (current.playerIndex != input.casterIndex && current.currentSlot != null && (GameDefinitions.Instance.IS_TEAMKILL || current.info.belongRace != player.info.belongRace) && current.currentSlot.x == allowPosition[0].x && current.currentSlot.y == allowPosition[0].y)
				{
					PerformanceDA explosionDA = new PerformanceDA("Explosion", allowPosition.GetRange(0, 1));
					lionActions.Add(explosionDA);
					ReceiveDamageDA damageDA = new ReceiveDamageDA(current.playerIndex, damageData, string.Empty);
					lionActions.Add(damageDA);
				}
			}
			// The loop makes Count - 1 steps, so a four-slot path gives three moves. Each step
			// checks only its destination, and slot 0 is covered by the block above.
			for (int i = 0; i < allowPosition.Count - 1; i++)
			{
				lionActions.Add(new AnimationMoveOneStepDA(GameDefinitions.Instance.WuMhiLion, allowPosition[i].x, allowPosition[i].y, allowPosition[i + 1].x, allowPosition[i + 1].y));
				foreach (PlayerBase other in controller.dataModel.players)
				{
					if (other.playerIndex != input.casterIndex && other.currentSlot != null)
					{
						// This is the same team filter as the first block, written as an early
						// continue.
						if (!GameDefinitions.Instance.IS_TEAMKILL && other.info.belongRace == controller.dataModel.getPlayer(input.casterIndex).info.belongRace)
						{
							continue;
						}
						if (other.currentSlot.x == allowPosition[i + 1].x && other.currentSlot.y == allowPosition[i + 1].y)
						{
							PerformanceDA explosionDA = new PerformanceDA("Explosion", allowPosition.GetRange(i + 1, 1));
							lionActions.Add(explosionDA);
							ReceiveDamageDA damageDA = new ReceiveDamageDA(other.playerIndex, damageData, string.Empty);
							lionActions.Add(damageDA);
						}
					}
				}
			}
			// lionActions is handed over here and still receives the teleport below. That entry
			// takes effect only if the action keeps this list object rather than a copy.
			WuMhiActiveSkillDA skillDA = new WuMhiActiveSkillDA(input.casterIndex, GameDefinitions.Instance.WuMhiLion, lionActions);
			list.Add(skillDA);
			PerformanceDA teleportDA = new PerformanceDA("Teleport", allowPosition.GetRange(allowPosition.Count - 1, 1));
			lionActions.Add(teleportDA);
			return list;
		}

		public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
		{
			PlayerBase currentPlayer = battleModel.getCurrentPlayer();
			PlayerBase opponentPlayer = battleModel.GetOpponentPlayer(currentPlayer.playerIndex);
			MapGridSlot currentSlot = opponentPlayer.currentSlot;
			// Here the path uses usecardInput.targetSlot directly with the current player's
			// direction, and only the single opponent is tested. One slot matching that opponent's
			// position is enough to return the base inputs.
			List<MapGridSlot> allowPosition = MapDistanceComputer.GetAllowPosition_Front(battleModel.mapData, usecardInput.targetSlot, currentPlayer.currentDirection, GetArea());
			for (int i = 0; i < allowPosition.Count; i++)
			{
				if (currentSlot != null && allowPosition[i].GetCoordinate == currentSlot.GetCoordinate)
				{
					return base.GetAllPossibleInput(battleModel, usecardInput);
				}
			}
			return new List<UsingCardInput>();
		}

		public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
		{
			base.PreExecuteAtModel(battleModel, usecardInput);
			List<DisplayActionBase> list = new List<DisplayActionBase>();
			DamageData damageData = new DamageData();
			damageData.damageSource = EDamageSourceType.CharacterSkill;
			damageData.damageType = EDamageType.NormalDamage;
			damageData.originValue = (int)cardLevelExcel.param1;
			damageData.casterIndex = usecardInput.casterIndex;

			DistanceStruct area = GetArea();
			MapGridSlot mapGridSlot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
			PlayerBase player = battleModel.getPlayer(usecardInput.casterIndex);
			List<MapGridSlot> allowPosition = MapDistanceComputer.GetAllowPosition_Front(battleModel.mapData, mapGridSlot.GetCoordinate, player.currentDirection, area);
			foreach (PlayerBase current in battleModel.players)
			{
				if (current.playerIndex != usecardInput.casterIndex && current.currentSlot != null && (GameDefinitions.Instance.IS_TEAMKILL || current.info.belongRace != player.info.belongRace) && current.currentSlot.x == allowPosition[0].x && current.currentSlot.y == allowPosition[0].y)
				{
					ReceiveDamageDA damageDA = new ReceiveDamageDA(current.playerIndex, damageData, string.Empty);
					list.Add(damageDA);
				}
			}
			// This is the same step loop as UseActiveSkill without animations, so damage lands on
			// the same players in the same order.
			for (int i = 0; i < allowPosition.Count - 1; i++)
			{
				foreach (PlayerBase other in battleModel.players)
				{
					if (other.playerIndex != usecardInput.casterIndex && other.currentSlot != null)
					{
						if (!GameDefinitions.Instance.IS_TEAMKILL && other.info.belongRace == battleModel.getPlayer(usecardInput.casterIndex).info.belongRace)
						{
							continue;
						}
						if (other.currentSlot.x == allowPosition[i + 1].x && other.currentSlot.y == allowPosition[i + 1].y)
						{
							ReceiveDamageDA damageDA = new ReceiveDamageDA(other.playerIndex, damageData, string.Empty);
							list.Add(damageDA);
						}
					}
				}
			}
			// Damage actions execute on the model in the order they were queued.
			for (int j = 0; j < list.Count; j++)
			{
				list[j].ExcuteOutside(battleModel);
			}
		}
	}
}
