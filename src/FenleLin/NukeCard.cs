/*
 * Drops a missile blast centred on the target slot. The blast area comes from GetArea() and the
 * damage amount from param1. useThisCard gathers the explosion actions, appends a BoomBig
 * performance and wraps everything in one Missile_GroupDA. PreExecuteAtModel computes the same
 * explosion and runs its actions on the model without the visuals.
 */
namespace FenleLin
{
    //核彈卡
    public class NukeCard : AbstractRichCardBase
    {
        public NukeCard()
        {
        }

        public override System.Collections.Generic.List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            System.Collections.Generic.List<DisplayActionBase> list = base.useThisCard(controller, input);

            MapGridSlot mapGridSlot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);

            DistanceStruct distance = GetArea();

            // This damage setup must stay identical to the one in PreExecuteAtModel, or the model
            // and the played result would differ.
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.Missile,
                originValue = (int)base.cardLevelExcel.param1,
                casterIndex = input.casterIndex
            };

            // EDirection.Middle with the card's area makes the blast cover the area around the
            // centre slot, not a single direction.
            System.Collections.Generic.List<DisplayActionBase> explosionDAList = ExplosionComputer.getExplosionDAList(controller.dataModel, mapGridSlot, EDirection.Middle, distance, damageData, Dorvimex.Game.Utilities.TriggerEvent.NONE, input.casterIndex, true, false);

            System.Collections.Generic.List<MapGridSlot> list2 = new System.Collections.Generic.List<MapGridSlot>();
            list2.Add(mapGridSlot);
            PerformanceDA item = new PerformanceDA("BoomBig", list2);

            // The BoomBig performance is added after the explosion actions, so it follows them
            // inside the group.
            explosionDAList.Add(item);

            // Wrapping the actions in one group action adds a single entry to the returned list,
            // positioned at the target and labelled "Nuke".
            Missile_GroupDA item2 = new Missile_GroupDA(input.targetSlot.x, input.targetSlot.y, "Nuke", explosionDAList);

            list.Add(item2);

            return list;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            MapGridSlot mapGridSlot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);

            DistanceStruct distance = GetArea();

            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.Missile,
                originValue = (int)base.cardLevelExcel.param1,
                casterIndex = usecardInput.casterIndex
            };

            System.Collections.Generic.List<DisplayActionBase> explosionDAList = ExplosionComputer.getExplosionDAList(battleModel, mapGridSlot, EDirection.Middle, distance, damageData, Dorvimex.Game.Utilities.TriggerEvent.NONE, usecardInput.casterIndex, true, false);

            // Only the explosion actions are executed here. The performance and group wrapper
            // exist only in useThisCard.
            for (int i = 0; i < explosionDAList.Count; i++)
            {
                explosionDAList[i].ExcuteOutside(battleModel);
            }
        }
    }
}
