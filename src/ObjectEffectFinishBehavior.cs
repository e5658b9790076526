using UnityEngine;


public class ObjectEffectFinishBehavior : StateMachineBehaviour {

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Looks on the animator's object, then on its parents. If neither has the component, the
        // call throws.
        ObjectEffectWithTrigger script = animator.gameObject.GetComponent<ObjectEffectWithTrigger>();
        if (script == null)
        {
            script = animator.gameObject.GetComponentInParent<ObjectEffectWithTrigger>();
        }
        script.OnFinish();
    }
}
