/*
 * Bad-god buff marker. When activated it plays the GodBadActive effect at its own position. Before
 * being destroyed it plays the GodBadLeave effect at the god's position, then defers to the base
 * behaviour.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;

public class PossessGodBad : PossessGodBase
{
    public override void Active(System.Action finishCallback = null)
    {
        FenleLin.DisplayerHandler.Instance.SetEffect("GodBadActive", transform.position);
        base.Active(finishCallback);
    }

    public override void RemoveGameObj(System.Action finishCallback = null)
    {
        FenleLin.DisplayerHandler.Instance.SetEffect(TriggerEvent.GodBadLeave, godPos.transform.position);
        base.RemoveGameObj(finishCallback);
    }
}
