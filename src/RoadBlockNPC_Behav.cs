/*
 * Binds a road block NPC view to RoadBlockNPC data through the generic base's type checks.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

public class RoadBlockNPC_Behav : NPCBehaviourBaseByType<RoadBlockNPC>
{
    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }
}
