/*
 * When the animator leaves this state, tells the BattleCard1 on the same object, if there is one,
 * that its fade-out finished.
 */
using UnityEngine;

public class BattleCard1_FadeOutBehavior : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        BattleCard1 card = animator.gameObject.GetComponent<BattleCard1>();
        if (card != null)
        {
            card.OnAnimFinish_FadeOut();
        }
    }
}
