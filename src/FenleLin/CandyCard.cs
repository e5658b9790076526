/*
 * Resolves an area skill around a chosen map slot. Players of another race than the caster inside
 * the area take damage. Players of the caster's race inside it, the caster included, are healed
 * and get a CandyAttackBuff. UseActiveSkill builds display actions for the battle controller and
 * does not apply them itself; PreExecuteAtModel builds a near-identical list and runs each action
 * against a BattleModel through ExcuteOutside. Both methods need input.targetSlot to name an
 * existing slot, because the area is centred on it.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class Candy_ChCard : CharacterActiveSkillCardBase
    {
        public Candy_ChCard()
        {
        }

        /// <summary>
        /// Returns null when the skill is not usable. Otherwise it extends the list begun by the
        /// base implementation, first with damage actions for every enemy in range and then with
        /// buff, heal and performance actions for every ally in range. All enemy damage therefore
        /// comes before any ally effect in the returned order.
        /// </summary>
        public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
            // This is checked after the base call, so the base implementation always runs before
            // this early exit.
            if (!IsSkillUsable)
            {
                return null;
            }
            BattleModel dataModel = controller.dataModel;
            PlayerBase player = dataModel.getPlayer(input.casterIndex);
            // Damage for opponents. Its base value is param1 of the card level data truncated to
            // int, and it may be amplified.
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.CharacterSkill,
                originValue = (int) cardLevelExcel.param1,
                casterIndex = input.casterIndex,
                canBeAmplifie = true
            };
            // Heal for allies, sized by param2. canBeDefense is false, so defence does not reduce
            // it.
            DamageData damageData2 = new DamageData
            {
                damageType = EDamageType.Heal,
                damageSource = EDamageSourceType.CharacterSkill,
                originValue = (int) cardLevelExcel.param2,
                casterIndex = input.casterIndex,
                canBeAmplifie = true,
                canBeDefense = false
            };
            MapGridSlot slot =
                controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
            // Both passes use this same area, centred on the target slot with EDirection.Middle as
            // its facing.
            DistanceStruct area = GetArea();
            foreach (PlayerBase current in controller.dataModel.players)
            {
                // Both passes skip players with no current slot.
                if (current.currentSlot != null)
                {
                    bool flag = MapDistanceComputer.isViablePosition(controller.dataModel.mapData, slot.GetCoordinate,
                                    EDirection.Middle, area, current.currentSlot.GetCoordinate);
                    if (flag)
                    {
                        if (current.info.belongRace != player.info.belongRace)
                        {
                            ReceiveDamageDA item = new ReceiveDamageDA(current.playerIndex, damageData, string.Empty);
                            list.Add(item);
                        }
                    }
                }
            }
            foreach (PlayerBase current2 in controller.dataModel.players)
            {
                if (current2.currentSlot != null)
                {
                    bool flag = MapDistanceComputer.isViablePosition(controller.dataModel.mapData, slot.GetCoordinate,
                                    EDirection.Middle, area, current2.currentSlot.GetCoordinate);
                    if (flag)
                    {
                        if (current2.info.belongRace == player.info.belongRace)
                        {
                            // The buff takes param4 and then param3, is tagged with the caster's
                            // index and the card's name, and is added with int.MinValue and true
                            // as the last two arguments.
                            List<DisplayActionBase> collection = current2.buffCarrier.AddBuff(
                                new CandyAttackBuff((int) cardLevelExcel.param4, (int) cardLevelExcel.param3,
                                    EBuffType.Candy, input.casterIndex,
                                    EBuffUtilityType.Positive, cardBaseExcel.cardName), controller.dataModel,
                                int.MinValue, true);
                            list.AddRange(collection);
                            ReceiveDamageDA item2 = new ReceiveDamageDA(current2.playerIndex, damageData2, string.Empty);
                            list.Add(item2);
                            // The performance uses each ally's own active skill card ID, so each
                            // ally plays its own reaction to the team event.
                            PerformanceDA item3 = new PerformanceDA(current2.activeSkillCard.cardBaseExcel.ID,
                                current2.playerIndex, CharacterEvent.OnSelfTeamWonder, "OneForAll");
                            list.Add(item3);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Applies the skill straight to battleModel in a single pass over players in range.
        /// Players of other races get damage; players of the caster's race get a heal followed by
        /// the buff through AddBuffAIUse. No performance actions are made, and the damage data sets
        /// no damageSource.
        /// </summary>
        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            List<DisplayActionBase> list = new List<DisplayActionBase>();
            PlayerBase player = battleModel.getPlayer(usecardInput.casterIndex);
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                originValue = (int) cardLevelExcel.param1,
                casterIndex = usecardInput.casterIndex,
                canBeAmplifie = true
            };
            DamageData damageData2 = new DamageData
            {
                damageType = EDamageType.Heal,
                originValue = (int) cardLevelExcel.param2,
                casterIndex = usecardInput.casterIndex,
                canBeAmplifie = true,
                canBeDefense = false
            };
            MapGridSlot slot =
                battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
            DistanceStruct area = GetArea();
            foreach (PlayerBase current in battleModel.players)
            {
                if (current.currentSlot != null)
                {
                    bool flag = MapDistanceComputer.isViablePosition(battleModel.mapData, slot.GetCoordinate,
                                    EDirection.Middle, area, current.currentSlot.GetCoordinate);
                    if (flag)
                    {
                        if (current.info.belongRace != player.info.belongRace)
                        {
                            ReceiveDamageDA item = new ReceiveDamageDA(current.playerIndex, damageData, string.Empty);
                            list.Add(item);
                        }
                        else if (current.info.belongRace == player.info.belongRace)
                        {
                            ReceiveDamageDA item2 = new ReceiveDamageDA(current.playerIndex, damageData2, string.Empty);
                            list.Add(item2);
                            List<DisplayActionBase> collection = current.buffCarrier.AddBuffAIUse(
                                new CandyAttackBuff((int) cardLevelExcel.param4, (int) cardLevelExcel.param3,
                                    EBuffType.Candy, usecardInput.casterIndex,
                                    EBuffUtilityType.Positive, cardBaseExcel.cardName), battleModel, true);
                            list.AddRange(collection);
                        }
                    }
                }
            }
            // Actions run in the order they were added, so for each ally the heal is applied
            // before the buff.
            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }
        }
    }
}
