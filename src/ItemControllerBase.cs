/*
 * Base for item effect controllers. SetCastingAndTargetPosition stores the cast and target grid
 * slots, places the object on the target slot, then calls the InitController hook, which is empty
 * here.
 */
using UnityEngine;

public class ItemControllerBase : FenleLinObject
{
    protected Vector2 castingPos;
    protected Vector2 targetPos;
    protected ObjectEffectWithTrigger objectEffectWithTrigger;

    public virtual void SetCastingAndTargetPosition(Vector2 castingPos, Vector2 targetPos)
    {
        this.castingPos = castingPos;
        this.targetPos = targetPos;
        SetPosition(targetPos);
        InitController();
    }

    public virtual void InitController()
    {

    }

    public virtual void SetPosition(Vector2 pos)
    {
        transform.position = BattleDisplayUtilities.getPositionByGridSlot((int)pos.x, (int)pos.y);
    }
}
