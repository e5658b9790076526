/*
 * Binds a wealth god NPC view to GodWealthNPC data through the generic base's type checks.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

public class GodWealthNPC_Behav : NPCBehaviourBaseByType<GodWealthNPC>
{
    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }
}
