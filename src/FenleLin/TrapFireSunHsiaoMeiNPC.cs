/*
 * A fire trap subtype that adds no behaviour, passing damage, range and lifetime straight to
 * TrapFireNPC.
 */
using UnityEngine;

using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;

namespace FenleLin
{
    public class TrapFireSunHsiaoMeiNPC : TrapFireNPC
    {

        public TrapFireSunHsiaoMeiNPC(DamageData damageData, DistanceStruct distanceStruct, int aliveTurns = 3)
            : base(damageData, distanceStruct, aliveTurns)
        {
        }
    }
}
