/*
 * Binds a poor god NPC view to GodPoorNPC data through the generic base.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

public class GodPoorNPC_Behav : NPCBehaviourBaseByType<GodPoorNPC>
{
    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }
}
