/*
 * Binds a freeze trap NPC view to TrapFreezeNPC data through the generic base.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

public class TrapFreezeNPC_Behav : NPCBehaviourBaseByType<TrapFreezeNPC>
{
    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }
}
