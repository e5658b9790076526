/*
 * Base view for board NPCs: SetData receives the NPC's data, NotifyNPC routes notifications to
 * handlers by type, and RemoveGameObj removes the view.
 */
using FenleLin;
using UnityEngine;

public class NPCBehaviourBase : FenleLinObject
{
    //用if檢查，可能會有nativeView或CameraEvent控制影響到不能使用動畫
    public Animator animator;

    public virtual void SetData(NPCBase npc)
    {
    }

    public virtual void RemoveGameObj(ENPCRemoveMethod removeMethod, System.Action finishCallback)
    {
        // Unity destroys the object at the end of the frame, but the callback runs right away.
        GameObject.Destroy(gameObject);

        finishCallback();
    }

    public void NotifyNPC(NPCNotifyDA da)
    {
        var notifyType = da.notifyType;

        // Only TurnStart has a handler; other notify types do nothing.
        switch (notifyType)
        {
            case ENPCNotifyType.TurnStart: NotifyNPC_TurnStart(da); break;
        }
    }

    public virtual void NotifyNPC_TurnStart(NPCNotifyDA da)
    {

    }
}
