/*
 * Drives a missile's particle systems and Animator, and forwards calls on OnTrigger, OnFinish and
 * BeforeMissileLanding to callbacks stored by SetCallBack. Init shows the charge effect with the
 * Shoot parameter at 0. Fire swaps it for the launch explosion and flight effects and sets Shoot
 * to 1.
 */
using UnityEngine;

public class MissileAnimatorController : MonoBehaviour
{
    public ParticleSystem rocketCharge, rocketFly, explosion;
    private Animator animator;
    public ParticleSystem floorExplosion;
    public GameObject explosionObject;

    public System.Action<int> OnTriggerDelegate;
    public System.Action OnFinishDelegate;
    public System.Action BeforeMissileLandingDelegate;

    public void OnFinish()
    {
        Debug.Log("OnFinish");
        if (OnFinishDelegate != null)
        {
            OnFinishDelegate();
        }
    }

    public void OnTrigger(int index)
    {
        Debug.Log("OnTrigger " + index);
        if (OnTriggerDelegate != null)
        {
            OnTriggerDelegate(index);
        }
    }

    /// <summary>
    /// A null argument keeps the existing delegate instead of clearing it, so a caller can set one
    /// callback without losing the others.
    /// </summary>
    public void SetCallBack(System.Action<int> OnTriggerDelegate, System.Action OnFinishDelegate, System.Action BeforeMissileLandingDelegate)
    {
        if (OnTriggerDelegate != null)
        {
            this.OnTriggerDelegate = OnTriggerDelegate;
        }

        if (OnFinishDelegate != null)
        {
            this.OnFinishDelegate = OnFinishDelegate;
        }

        if (BeforeMissileLandingDelegate != null)
        {
            this.BeforeMissileLandingDelegate = BeforeMissileLandingDelegate;
        }
    }

    /// <summary>
    /// The animator is only fetched here, so Init must run before Fire, which uses it.
    /// </summary>
    public void Init()
    {
        animator = GetComponent<Animator>();
        rocketCharge.Play();
        rocketFly.Stop();
        explosion.Stop();
        floorExplosion.Stop();
        animator.SetFloat("Shoot", 0);
    }

    public void Fire()
    {
        rocketCharge.Stop();
        explosion.Play();
        rocketFly.Play();
        animator.SetFloat("Shoot", 1);
    }
    //When missile landing
    public void BeforeMissileLanding()
    {
        if (BeforeMissileLandingDelegate != null)
        {
            BeforeMissileLandingDelegate();
        }
    }
}
