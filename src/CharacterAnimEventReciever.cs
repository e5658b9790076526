/*
 * Forwards attack trigger and finish events to callbacks that BattleCharacter assigns in its
 * Awake; an unassigned callback is skipped.
 */
using UnityEngine;

public class CharacterAnimEventReciever : MonoBehaviour
{
    public System.Action OnAttackTrigger;
    public System.Action OnAttackFinish;

    void Start()
    {

    }

    void Update()
    {

    }

    public void AttackTrigger()
    {
        if (OnAttackTrigger != null)
        {
            OnAttackTrigger();
        }
    }

    public void AttackFinish()
    {
        if (OnAttackFinish != null)
        {
            OnAttackFinish();
        }
    }
}
