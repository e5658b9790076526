/*
 * Damage-over-time buff. At each turn start it checks every player, the owner included, and queues
 * a ReceiveDamageDA carrying the stored DamageData for each player whose slot is within the stored
 * area around the owner's slot. It reads buffCarrier, so Init must run first.
 */
namespace FenleLin
{
    public class BleedingBuff : AbilityBuffBase
    {
        private DamageData damage;
        private DistanceStruct areaDistanceStruct;

        public BleedingBuff(int roundCount, DamageData damage, DistanceStruct areaDistanceStruct)
        {
            this.roundCount = roundCount;
            this.damage = damage;
            this.areaDistanceStruct = areaDistanceStruct;
        }

        public override System.Collections.Generic.List<DisplayActionBase> OnTurnStart(BattleModel model)
        {
            var actions = new System.Collections.Generic.List<DisplayActionBase>();

            foreach (var player in model.players)
            {
                // Players with no current slot cannot be measured and are skipped.
                if (player.currentSlot is null)
                {
                    continue;
                }
                
                // The area is centred on the owner's slot, using EDirection.Middle with no facing.
                var isSuffer = MapDistanceComputer.isViablePosition(
                        model.mapData,
                        buffCarrier.ownerPlayer.currentSlot.GetCoordinate,
                        EDirection.Middle,
                        this.areaDistanceStruct,
                        player.currentSlot.GetCoordinate
                    );

                if (isSuffer)
                {
                    // Every affected player gets the same DamageData instance.
                    var receiveDamageDA = new ReceiveDamageDA(player.playerIndex, damage, string.Empty);
                    actions.Add(receiveDamageDA);
                }
            }
            return actions;
        }
    }
}
