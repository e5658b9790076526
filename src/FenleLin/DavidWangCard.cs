/*
 * Teleports the current player to the chosen slot and damages players around that slot. The
 * current player is never hit, and players of the caster's race are skipped unless team kill is
 * on. GameDefinitions.IS_CLOCKWISEMOVE decides how UseActiveSkill picks the facing on arrival: at
 * random from the slot's neighbour directions using one random value, or toward the next slot in
 * the player's clockwise direction. UseActiveSkill also adds a performance over the affected
 * positions. PreExecuteAtModel always uses the clockwise facing, builds only teleport and damage
 * actions, and runs them on the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class DavidWang_ChCard : CharacterActiveSkillCardBase
    {
        public DavidWang_ChCard()
        {
        }

        /// <summary>
        /// One random value is needed: randomValues[0], which picks the facing in UseActiveSkill.
        /// </summary>
        override public int getRandomRequireCount()
        {
            return 1;
        }

        public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
            if (!IsSkillUsable)
            {
                return null;
            }

            PlayerBase player = controller.dataModel.getPlayer(input.casterIndex);
            MapGridSlot slot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);

            // Middle is only a starting value, and both branches replace it.
            var randomDirection = EDirection.Middle;
            if (!GameDefinitions.Instance.IS_CLOCKWISEMOVE)
            {
                // Sorting the neighbour directions fixes their order, so the same random value
                // always picks the same direction whatever order the dictionary yields.
                var destKeys = slot.neighborSlot.Keys.ToList();
                destKeys.Sort();
                // randomValues[0] must be in [0,1) for the index to stay in range. With 4
                // neighbours and 0.6, for example, floor(2.4) = 2 picks the third sorted
                // direction.
                int randomDirectionCode = (int)Math.Floor((float)slot.neighborSlot.Count * input.randomValues[0]);
                randomDirection = destKeys[randomDirectionCode];
            }
            else
            {
                MapGridSlot nextSlot = controller.dataModel.mapData.GetNextSlot(slot, (EDirection)player.currentClockDirection);
                randomDirection = controller.dataModel.mapData.GetNeighborDirection(slot, nextSlot);
            }


            // The player who moves is currentPlayerIndex, not input.casterIndex. The two true
            // flags are passed through unchanged.
            TeleportToPosDA item = new TeleportToPosDA(
                     controller.dataModel.currentPlayerIndex,
                     input.targetSlot.x,
                     input.targetSlot.y,
                     randomDirection,
                     true, true);
            list.Add(item);

            DistanceStruct area = this.GetArea();

            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.CharacterSkill,
                originValue = (int)this.cardLevelExcel.param1,
                casterIndex = input.casterIndex
            };

            // The performance positions come from the area facing randomDirection, while the
            // damage test below uses EDirection.Middle.
            PerformanceDA performance = new PerformanceDA("MainFoodBoom",MapDistanceComputer.GetAllowPosition(controller.dataModel.mapData, input.targetSlot, randomDirection, area));
            list.Add(performance);

            foreach (PlayerBase current in controller.dataModel.players)
            {
                if (current.playerIndex == controller.dataModel.currentPlayerIndex)
                {
                    continue;
                }

                // Unless team kill is enabled, players of the caster's race are skipped.
                if (!GameDefinitions.Instance.IS_TEAMKILL)
                {
                    if (current.info.belongRace == controller.dataModel.getPlayer(input.casterIndex).info.belongRace)
                    {
                        continue;
                    }
                }

                // Players without a slot are never tested for range.
                if (current.currentSlot != null)
                {
                    bool flag = MapDistanceComputer.isViablePosition(controller.dataModel.mapData, slot.GetCoordinate, EDirection.Middle, area, current.currentSlot.GetCoordinate);
                    if (flag)
                    {
                        ReceiveDamageDA item2 = new ReceiveDamageDA(current.playerIndex, damageData, string.Empty);
                        list.Add(item2);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Applies the same effect to battleModel without any random value. The facing is the
        /// neighbour direction toward the next slot clockwise from the target slot, the damage data
        /// matches UseActiveSkill, and ExcuteOutside runs each action in order.
        /// </summary>
        override public void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            List<DisplayActionBase> list = new List<DisplayActionBase>();
            PlayerBase player = battleModel.getPlayer(usecardInput.casterIndex);
            MapGridSlot slot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);

            var randomDirection = EDirection.Middle;

            MapGridSlot nextSlot = battleModel.mapData.GetNextSlot(slot, (EDirection)player.currentClockDirection);
            randomDirection = battleModel.mapData.GetNeighborDirection(slot, nextSlot);
            
            TeleportToPosDA item = new TeleportToPosDA(
                     battleModel.currentPlayerIndex,
                     usecardInput.targetSlot.x,
                     usecardInput.targetSlot.y,
                     randomDirection,
                     true, true);
            list.Add(item);

            DistanceStruct area = this.GetArea();

            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.CharacterSkill,
                originValue = (int)this.cardLevelExcel.param1,
                casterIndex = usecardInput.casterIndex
            };

            foreach (PlayerBase current in battleModel.players)
            {
                if (current.playerIndex == battleModel.currentPlayerIndex)
                {
                    continue;
                }
                if (!GameDefinitions.Instance.IS_TEAMKILL)
                {
                    if (current.info.belongRace == battleModel.getPlayer(usecardInput.casterIndex).info.belongRace)
                    {
                        continue;
                    }
                }
                if (current.currentSlot != null)
                {
                    bool flag = MapDistanceComputer.isViablePosition(battleModel.mapData, slot.GetCoordinate, EDirection.Middle, area, current.currentSlot.GetCoordinate);
                    if (flag)
                    {
                        ReceiveDamageDA item2 = new ReceiveDamageDA(current.playerIndex, damageData, string.Empty);
                        list.Add(item2);
                    }
                }
            }

            for(int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }


        }
    }
}
