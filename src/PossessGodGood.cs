/*
 * Good-god buff marker. When activated it plays the GodActive effect at its own position. Before
 * being destroyed it plays the GodGoodLeave effect at the god's position, then defers to the base
 * behaviour.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;

public class PossessGodGood : PossessGodBase
{
    public override void Active(System.Action finishCallback = null)
    {
        FenleLin.DisplayerHandler.Instance.SetEffect("GodActive", transform.position);
        base.Active(finishCallback);
    }

    public override void RemoveGameObj(System.Action finishCallback = null)
    {
        FenleLin.DisplayerHandler.Instance.SetEffect(TriggerEvent.GodGoodLeave, godPos.transform.position);
        base.RemoveGameObj(finishCallback);
    }
}
