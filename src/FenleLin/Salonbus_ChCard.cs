/*
 * Character skill that fires a burst of missiles, each of which explodes on the target slot.
 * Damage is param1 plus a bonus of param2 percent of the caster's current life. The missile count
 * is drawn between param2 and param3 from the first of five random values. PreExecuteAtModel
 * applies the explosions directly, using the midpoint count instead of a random one.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
	public class Salonbus_ChCard : CharacterActiveSkillCardBase
	{
		public Salonbus_ChCard()
		{
		}

		public override int getRandomRequireCount()
		{
			return 5;
		}

		public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
		{
			List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
			if (!IsSkillUsable)
			{
				return null;
			}
			DistanceStruct area = GetArea();
			DamageData damageData = new DamageData();
			damageData.damageType = EDamageType.NormalDamage;
			damageData.damageSource = EDamageSourceType.CharacterSkill;
			damageData.originValue = (int)cardLevelExcel.param1;
			// Bonus = round(life * param2 / 100). For example, life 50 with param2 20 gives 10.
			// Math.Round rounds halves to even, so 2.5 becomes 2.
			damageData.attackIncValue = (int) System.Math.Round(controller.dataModel.getPlayer(input.casterIndex).currentLife * cardLevelExcel.param2 / 100f);
			damageData.casterIndex = input.casterIndex;
			// With param2 2, param3 4 and a random value of 0.5, the count is 2 + floor(3 * 0.5) =
			// 3. Random values below 1 keep the count between param2 and param3.
			int num = (int)cardLevelExcel.param2 + (int) System.Math.Floor((cardLevelExcel.param3 - cardLevelExcel.param2 + 1f) * input.randomValues[0]);
			while (num-- > 0)
			{
				MapGridSlot mapGridSlot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
				// getExplosionDAList is called once per missile, so each Missile_GroupDA wraps its
				// own action list aimed at the same slot.
				List<DisplayActionBase> explosionDAList = ExplosionComputer.getExplosionDAList(controller.dataModel, mapGridSlot, EDirection.Middle, area, damageData, TriggerEvent.SmallBoom, input.casterIndex, true, false);
				Missile_GroupDA cadenceArg = new Missile_GroupDA(mapGridSlot.x, mapGridSlot.y, "BasicMissile", explosionDAList);
				list.Add(cadenceArg);
			}
			return list;
		}

		public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
		{
			base.PreExecuteAtModel(battleModel, usecardInput);
			List<DisplayActionBase> list = new List<DisplayActionBase>();
			DistanceStruct area = GetArea();
			DamageData damageData = new DamageData();
			damageData.damageType = EDamageType.NormalDamage;
			damageData.originValue = (int)cardLevelExcel.param1;
			damageData.attackIncValue = (int) System.Math.Round(battleModel.getPlayer(usecardInput.casterIndex).currentLife * cardLevelExcel.param2 / 100f);
			damageData.casterIndex = usecardInput.casterIndex;
			int num = (int)cardLevelExcel.param2 + (int)cardLevelExcel.param3;
			// This is integer division: param2 2 and param3 5 give 7 / 2 = 3 explosions.
			num /= 2;
			while (num-- > 0)
			{
				MapGridSlot mapGridSlot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
				List<DisplayActionBase> explosionDAList = ExplosionComputer.getExplosionDAList(battleModel, mapGridSlot, EDirection.Middle, area, damageData, TriggerEvent.SmallBoom, usecardInput.casterIndex, true, false);
				list.AddRange(explosionDAList);
			}
			for (int i = 0; i < list.Count; i++)
			{
				list[i].ExcuteOutside(battleModel);
			}
		}
	}
}
