/*
 * Relays the shake-finish animation event to the assigned shakeFinish handler.
 */
using UnityEngine;

public class GetReward_Chest_Anim : MonoBehaviour
{
    public System.Action shakeFinish;

    //FOR ANIM CALLBACK
    public void AnimCallBack_ShakeFinish()
    {
        shakeFinish();
    }
}
