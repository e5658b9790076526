/*
 * Character skill that covers the slots around the target with fire traps. Both entry points take
 * the slots GetAllowPosition returns for the card's area. They skip any slot holding a player or
 * carrying a portal, random-gods or random-teleport effect, clear any NPC already there, and then
 * place a TrapFireSunHsiaoMeiNPC. UseActiveSkill returns these actions, and PreExecuteAtModel runs
 * them on the model in the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
	public class SunHsiaoMei_ChCard : CharacterActiveSkillCardBase
	{
		public SunHsiaoMei_ChCard()
		{
		}

		public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
		{
			List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
			if (!IsSkillUsable)
			{
				return null;
			}
			MapGridSlot mapGridSlot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
			DistanceStruct area = GetArea();
			List<MapGridSlot> allowPosition = MapDistanceComputer.GetAllowPosition(controller.dataModel.mapData, mapGridSlot.GetCoordinate, EDirection.Middle, area);
			DamageData damageData = new DamageData();
			damageData.damageType = EDamageType.NormalDamage;
			damageData.damageSource = EDamageSourceType.TrapFire;
			damageData.originValue = (int)cardLevelExcel.param1;
			// The same damageData object is handed to every trap created in the loop below.
			damageData.casterIndex = input.casterIndex;
			for (int i = 0; i < allowPosition.Count; i++)
			{
				// Slot effects are compared by exact type, so subclasses of these three effects do
				// not block a trap.
				if (allowPosition[i].GetPlayerOnSlot(controller.dataModel) == null && !(allowPosition[i].slotEffect.GetType() == typeof(MapSlotEffect_Portal)) && !(allowPosition[i].slotEffect.GetType() == typeof(MapSlotEffect_RandomGods)) && !(allowPosition[i].slotEffect.GetType() == typeof(MapSlotEffect_RandomTeleport)))
				{
					if (allowPosition[i].slotNPC != null)
					{
						// The Clear removal is queued before the new trap, so an occupied slot is
						// emptied first. Swapping the two would create the trap before the old NPC
						// is gone.
						NPCRemoveDA removeNpcDA = new NPCRemoveDA(allowPosition[i].x, allowPosition[i].y, allowPosition[i].slotNPC.npcID, ENPCRemoveMethod.Clear);
						list.Add(removeNpcDA);
					}
					// Each trap also receives the same area that the candidate positions were
					// computed from.
					CreateNPCAtPosDA createTrapDA = new CreateNPCAtPosDA(allowPosition[i].GetCoordinate, new TrapFireSunHsiaoMeiNPC(damageData, area, 3), input.casterIndex, 1);
					list.Add(createTrapDA);
				}
			}
			return list;
		}

		public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
		{
			base.PreExecuteAtModel(battleModel, usecardInput);
			List<DisplayActionBase> list = new List<DisplayActionBase>();
			MapGridSlot mapGridSlot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
			DistanceStruct area = GetArea();
			List<MapGridSlot> allowPosition = MapDistanceComputer.GetAllowPosition(battleModel.mapData, mapGridSlot.GetCoordinate, EDirection.Middle, area);
			DamageData damageData = new DamageData();
			damageData.damageType = EDamageType.NormalDamage;
			damageData.damageSource = EDamageSourceType.TrapFire;
			damageData.originValue = (int)cardLevelExcel.param1;
			damageData.casterIndex = usecardInput.casterIndex;
			for (int i = 0; i < allowPosition.Count; i++)
			{
				if (allowPosition[i].GetPlayerOnSlot(battleModel) == null && !(allowPosition[i].slotEffect.GetType() == typeof(MapSlotEffect_Portal)) && !(allowPosition[i].slotEffect.GetType() == typeof(MapSlotEffect_RandomGods)) && !(allowPosition[i].slotEffect.GetType() == typeof(MapSlotEffect_RandomTeleport)))
				{
					if (allowPosition[i].slotNPC != null)
					{
						NPCRemoveDA removeNpcDA = new NPCRemoveDA(allowPosition[i].x, allowPosition[i].y, allowPosition[i].slotNPC.npcID, ENPCRemoveMethod.Clear);
						list.Add(removeNpcDA);
					}
					CreateNPCAtPosDA createTrapDA = new CreateNPCAtPosDA(allowPosition[i].GetCoordinate, new TrapFireSunHsiaoMeiNPC(damageData, area, 3), usecardInput.casterIndex, 1);
					list.Add(createTrapDA);
				}
			}
			// Actions run in list order, so each removal executes before the trap on its slot.
			for (int j = 0; j < list.Count; j++)
			{
				list[j].ExcuteOutside(battleModel);
			}
		}
	}
}
