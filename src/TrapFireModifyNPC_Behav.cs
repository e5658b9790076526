/*
 * Binds a modified fire trap NPC view to TrapFireModifyNPC data through the generic base.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

public class TrapFireModifyNPC_Behav : NPCBehaviourBaseByType<TrapFireModifyNPC>
{
    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }
}
