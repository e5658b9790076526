/*
 * Plays the map-and-chest jump. FinishMoving, at the end of the jump animation, turns the animator
 * off and reports through jumpFinishCallback. Finish snaps the animator back to Default.
 */
using UnityEngine;

public class GetReward_MapAndChest : MonoBehaviour
{
    public System.Action jumpFinishCallback;

    public Animator anim;

    public void StartJump()
    {
        anim.enabled = true;
        anim.SetTrigger("StartJump");
    }

    public void Finish()
    {
        anim.enabled = true;
        anim.CrossFade("Default", 0);
        anim.Update(0);
    }

    //FOR ANIM CALLBACK
    private void FinishMoving()
    {
        anim.enabled = false;
        jumpFinishCallback();
    }
}
