/*
 * Binds a fire trap NPC view to TrapFireNPC data through the generic base.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

public class TrapFireNPC_Behav : NPCBehaviourBaseByType<TrapFireNPC>
{
    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }
}
