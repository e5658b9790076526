/*
 * Drives a bomb NPC's animator from how many turns it has been alive, firing one trigger at the
 * start of each turn.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;

public class BasicBombNPC_Behav : NPCBehaviourBaseByType<BasicBombNPC>
{
    private enum BasicBombAnimationName
    {
        Alert = 1,
        Active = 2,
        Idle = 3
    }

    public override void SetData(NPCBase npc)
    {
        base.SetData(npc);
    }

    public override void NotifyNPC_TurnStart(NPCNotifyDA da)
    {
        base.NotifyNPC_TurnStart(da);
        // The base call has already refreshed npcData, so aliveTurns 1, 2 and 3 give the Alert,
        // Active and Idle triggers.
        string animationName = ((BasicBombAnimationName)npcData.aliveTurns).ToString();
        animator.SetTrigger(animationName);
    }
}
