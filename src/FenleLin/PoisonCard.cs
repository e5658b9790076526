/*
 * Releases poison over an area around the target slot. The damage amount comes from param1, the
 * source is Poison and the trigger is TriggerEvent.Posion. useThisCard wraps the explosion actions
 * in a Poison_GroupDA, and PreExecuteAtModel runs the same actions directly on the model.
 * GetAllPossibleInput offers the card only when the caster's opponent stands inside the area.
 */
using System.Collections.Generic;

namespace FenleLin
{
    //毒氣卡
    public class PoisonCard : AbstractRichCardBase
    {
        public PoisonCard()
        {
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.useThisCard(controller, input);

            MapGridSlot mapGridSlot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);

            DistanceStruct distance = GetArea();

            // Keep these fields equal to the ones in PreExecuteAtModel so that both paths deal the
            // same damage.
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.Poison,
                originValue = (int)base.cardLevelExcel.param1,
                casterIndex = input.casterIndex
            };

            List<DisplayActionBase> explosionDAList = ExplosionComputer.getExplosionDAList(controller.dataModel, mapGridSlot, EDirection.Middle, distance, damageData, Dorvimex.Game.Utilities.TriggerEvent.Posion, input.casterIndex, true, false);

            // The group is placed at the slot's own coordinates, and all the explosion actions
            // play inside it.
            Poison_GroupDA item2 = new Poison_GroupDA(mapGridSlot.x, mapGridSlot.y, explosionDAList);

            list.Add(item2);

            return list;
        }

        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            DistanceStruct distance = GetArea();

            // The candidate area is computed around usecardInput.targetSlot, so the caller must
            // set the target slot before asking for inputs.
            List<MapGridSlot> allowPosition = MapDistanceComputer.GetAllowPosition(battleModel.mapData, usecardInput.targetSlot, EDirection.Middle, distance);

            for (int i = 0; i < allowPosition.Count; i++)
            {
                // The ?. lets an opponent without a current slot be checked without throwing. The
                // loop stops at the first slot that matches the opponent's position.
                if (battleModel.GetOpponentPlayer(usecardInput.casterIndex).currentSlot?.GetCoordinate == allowPosition[i].GetCoordinate)
                {
                    return base.GetAllPossibleInput(battleModel, usecardInput);
                }
            }

            // If no slot in the area holds the opponent, the card is not offered.
            return new List<UsingCardInput>();
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            MapGridSlot mapGridSlot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);

            DistanceStruct distance = GetArea();

            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.Poison,
                originValue = (int)base.cardLevelExcel.param1,
                casterIndex = usecardInput.casterIndex
            };

            // The same explosion as in useThisCard is computed, but without the Poison_GroupDA
            // wrapper.
            List<DisplayActionBase> explosionDAList = ExplosionComputer.getExplosionDAList(battleModel, mapGridSlot, EDirection.Middle, distance, damageData, Dorvimex.Game.Utilities.TriggerEvent.Posion, usecardInput.casterIndex, true, false);

            for (int i = 0; i < explosionDAList.Count; i++)
            {
                explosionDAList[i].ExcuteOutside(battleModel);
            }
        }
    }
}
