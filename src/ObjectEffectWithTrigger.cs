/*
 * Forwards animation callbacks. OnFinish, which ObjectEffectFinishBehavior calls when an animator
 * state is entered, and OnTrigger each log a message, then invoke their delegate if one is set.
 */
using UnityEngine;

public class ObjectEffectWithTrigger : FenleLinObject {

    public System.Action<int> OnTriggerDelegate = null;

    public System.Action OnFinishDelegate = null;
    
    public void OnFinish()
    {
        Debug.Log("OnFinish");
        if(OnFinishDelegate != null)
        {
            OnFinishDelegate();
        }
    }

    public void OnTrigger(int index)
    {
        Debug.Log("OnTrigger "+index);
        if (OnTriggerDelegate != null)
        {
            OnTriggerDelegate(index);
        }
    }
}
