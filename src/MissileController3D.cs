/*
 * Missile item that starts on the casting slot rather than the target slot. It hands its sibling
 * ObjectEffectWithTrigger's trigger and finish delegates to the animator controller, and jumps to
 * the target slot when the animator reports that the missile is about to land.
 */
using UnityEngine;

public class MissileController3D : ItemControllerBase
{
    public MissileAnimatorController rocketAnimController;
    public ParticleSystem floorExplosion;
    public GameObject explosionObject;

    public override void SetCastingAndTargetPosition(Vector2 castingPos, Vector2 targetPos)
    {
        this.castingPos = castingPos;
        this.targetPos = targetPos;
        SetPosition(castingPos);
        InitController();
    }

    public override void InitController()
    {
        objectEffectWithTrigger = GetComponent<ObjectEffectWithTrigger>();
        rocketAnimController.SetCallBack(objectEffectWithTrigger.OnTriggerDelegate, objectEffectWithTrigger.OnFinishDelegate, TransformPositionToLandingPos);
        rocketAnimController.Init();
    }

    public void TransformPositionToLandingPos()
    {
        SetPosition(targetPos);
    }
}
