/*
 * Defines the super bomb, which reuses BasicBombNPC's countdown, trigger and chain logic
 * unchanged. It reports its own NPC type, uses the BigBoom trigger event and asks
 * ExplosionComputer for smoke only in the middle.
 */
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class BombSuperNPC : BasicBombNPC
    {
        public BombSuperNPC(DamageData damageData, DistanceStruct distanceStruct, int aliveTurns = 3) : base(damageData, distanceStruct, aliveTurns)
        {
        }

        public override TriggerEvent triggerEvent
        {
            get
            {
                return TriggerEvent.BigBoom;
            }
        }

        public override ENPCType npcType
        {
            get { return ENPCType.BombSuper; }
        }

        public override bool onlyCreateMiddleSmoke
        {
            get
            {
                return true;
            }
        }
    }
}
