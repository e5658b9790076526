/*
 * Animator state behaviour whose enter and exit callbacks are both empty, so it adds nothing.
 */
using UnityEngine;

public class BaseHidePanelBehavior : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
