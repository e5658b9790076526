/*
 * Missile card that explodes over an area centred on the chosen map slot. Base damage is param1,
 * and attackIncValue adds a share of the caster's current life, with param2 as the percentage.
 * useThisCard wraps the explosion actions in a Missile_GroupDA for display. PreExecuteAtModel
 * applies the same explosion actions straight to a BattleModel.
 */
using System;
using System.Collections.Generic;

namespace FenleLin
{
    
    public class Salonbus_MissileCard : AbstractRichCardBase
    {
        public Salonbus_MissileCard()
        {
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.useThisCard(controller, input);
            MapGridSlot slot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
            DistanceStruct area = this.GetArea();
            // attackIncValue is round(currentLife × param2 / 100). Life 80 with param2 25 gives
            // 20. Life 50 with param2 5 gives 2.5, which Math.Round rounds to the even value, 2.
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.Missile,
                originValue = (int)this.cardLevelExcel.param1,
                casterIndex = input.casterIndex,
                attackIncValue = (int)Math.Round((double)((controller.dataModel.getPlayer(input.casterIndex).currentLife * this.cardLevelExcel.param2) / 100f))
            };
            // Logs the life and the percentage used for the bonus, not the resulting value.
            Dorvimex.Core.Libraries.DorvimexLogger.Log(string.Concat(new object[]
    {
        "Salonbus passive damage:",
        controller.dataModel.getPlayer(input.casterIndex).currentLife,
        " * ",
        this.cardLevelExcel.param2
    }));
            List<DisplayActionBase> explosionDAList = ExplosionComputer.getExplosionDAList(controller.dataModel, slot, EDirection.Middle, area, damageData, Dorvimex.Game.Utilities.TriggerEvent.SmallBoom, input.casterIndex, true, false);
            // The explosion actions are nested inside the group action rather than added to the
            // list one by one, and the group is tagged "BasicMissile" with the target coordinates.
            Missile_GroupDA value = new Missile_GroupDA(input.targetSlot.x, input.targetSlot.y, "BasicMissile", explosionDAList);
            list.Add(value);
            return list;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            MapGridSlot slot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
            DistanceStruct area = this.GetArea();
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.Missile,
                originValue = (int)this.cardLevelExcel.param1,
                casterIndex = usecardInput.casterIndex,
                attackIncValue = (int)Math.Round((double)((battleModel.getPlayer(usecardInput.casterIndex).currentLife * this.cardLevelExcel.param2) / 100f))
            };
            List<DisplayActionBase> explosionDAList = ExplosionComputer.getExplosionDAList(battleModel, slot, EDirection.Middle, area, damageData, Dorvimex.Game.Utilities.TriggerEvent.SmallBoom, usecardInput.casterIndex, true, false);
            // Applies each explosion action to the model in order; no group wrapper is needed on
            // this path.
            for (int i = 0; i < explosionDAList.Count; i++)
            {
                explosionDAList[i].ExcuteOutside(battleModel);
            }
        }
    }
}
