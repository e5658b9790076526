/*
 * Narrows NPC data to type T. SetData throws DAExecuteExcetion for null or wrongly typed data,
 * otherwise it stores the data as npcData and moves the animator's mesh to the NPC sorting layer.
 */
using FenleLin;
using UnityEngine;

public class NPCBehaviourBaseByType<T> : NPCBehaviourBase where T : NPCBase
{
    public T npcData;

    public override void SetData(NPCBase npc)
    {
        if (npc == null)
        {
            throw new DAExecuteExcetion(null, "NPCBehaviourBaseByType npc is null");
        }
        if (!(npc is T))
        {
            throw new DAExecuteExcetion(null, "NPCBehaviourBaseByType npc is not type=" + typeof(T).Name);
        }

        npcData = (T)npc;

        if (animator != null)
        {
            var mesh = animator.gameObject.GetComponent<MeshRenderer>();
            if (mesh != null)
            {
                mesh.sortingLayerName = SortingLayerNames.NPC.ToString();
            }
        }
    }

    public void RemoveThisGameobject()
    {
    }

    public override void NotifyNPC_TurnStart(NPCNotifyDA da)
    {
        base.NotifyNPC_TurnStart(da);
        // Each turn start reloads npcData from the notification through the virtual SetData, so
        // subclass overrides run here too.
        SetData(da.npcData);
    }
}
