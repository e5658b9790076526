/*
 * Binds a test building view to BuildingBase data via the generic base.
 */
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

public class TestBuilding_Behav : NPCBehaviourBaseByType<BuildingBase>
{
    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }
}
