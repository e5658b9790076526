/*
 * Binds a banana NPC view to BananaNPC data through the generic base's type checks.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

public class BananaNPC_Behav : NPCBehaviourBaseByType<BananaNPC>
{
    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }
}
