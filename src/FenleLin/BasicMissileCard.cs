/*
 * Fires a missile at a chosen slot by building an explosion over the card's area centred on the
 * target, with damage taken from param1 of the card level data. useThisCard wraps the explosion
 * actions in one Missile_GroupDA. PreExecuteAtModel builds the same explosion and runs each action
 * directly on a BattleModel through ExcuteOutside, so both paths must change together when damage
 * or area changes.
 */
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class BasicMissileCard : AbstractRichCardBase
    {
        public BasicMissileCard() : base()
        {
            
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);

            // The target coordinate is resolved to its map slot, which becomes the explosion
            // centre.
            MapGridSlot targetSlot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
            
            DistanceStruct newArea = this.GetArea();
            
            // The (int) cast truncates param1, so a value of 2.9 gives an originValue of 2.
            DamageData damageData = new DamageData{ damageType = EDamageType.NormalDamage, damageSource = EDamageSourceType.Missile, originValue = (int)this.cardLevelExcel.param1, casterIndex = input.casterIndex };

            // EDirection.Middle is passed as the direction, the same as in PreExecuteAtModel.
            List<DisplayActionBase> dabToAdd = ExplosionComputer.getExplosionDAList(controller.dataModel, targetSlot, EDirection.Middle, newArea, damageData, TriggerEvent.SmallBoom, input.casterIndex, true);

            // The explosion actions are nested inside the group action, not added to the returned
            // list one by one, so they travel with the missile display at the target coordinate.
            Missile_GroupDA boomBoom = new Missile_GroupDA(input.targetSlot.x, input.targetSlot.y,"BasicMissile", dabToAdd);

            dabsToReturn.Add(boomBoom);

            return dabsToReturn;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            MapGridSlot targetSlot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
            DamageData damageData = new DamageData{ damageType = EDamageType.NormalDamage, damageSource = EDamageSourceType.Missile, originValue = (int)this.cardLevelExcel.param1, casterIndex = usecardInput.casterIndex };

            List<DisplayActionBase> dabToAdd = ExplosionComputer.getExplosionDAList(battleModel, targetSlot, EDirection.Middle, this.GetArea(), damageData, TriggerEvent.SmallBoom, usecardInput.casterIndex, true);

            for (int i = 0; i < dabToAdd.Count; i++)
            {
                dabToAdd[i].ExcuteOutside(battleModel);
            }
        }
    }
}
