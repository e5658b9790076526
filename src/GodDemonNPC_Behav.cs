/*
 * Binds a god demon NPC view to GodDemonNPC data via the generic base.
 */
using FenleLin;
using UnityEngine;

public class GodDemonNPC_Behav : NPCBehaviourBaseByType<GodDemonNPC>
{
    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }
}
