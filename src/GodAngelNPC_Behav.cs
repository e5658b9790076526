/*
 * Binds a god angel NPC view to GodAngelNPC data via the generic base.
 */
using FenleLin;
using UnityEngine;

public class GodAngelNPC_Behav : NPCBehaviourBaseByType<GodAngelNPC>
{
    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }
}
