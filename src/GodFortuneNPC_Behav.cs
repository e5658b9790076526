/*
 * Binds a fortune god NPC view to GodFortuneNPC data via the generic base.
 */
using FenleLin;
using UnityEngine;

public class GodFortuneNPC_Behav : NPCBehaviourBaseByType<GodFortuneNPC>
{
    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }
}
