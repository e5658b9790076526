/*
 * Turns a Spine character to face a board direction by setting the animator's front and back flags
 * and the billboard's flip.
 */
using FenleLin;
using UnityEngine;

public class SpineCaster : FenleLinObject
{
    public SpineBillboard spineBillboard;
    public Animator animator;


    public override void SetRotation(FenleLin.EDirection direction)
    {
        // Right and Middle give front and flipped; Up gives back and not flipped; Left gives back
        // and flipped; Down gives front and not flipped. Any other direction leaves all three as
        // they were. A missing animator or billboard only skips that part.
        if (direction == EDirection.Right || direction == EDirection.Middle)
        {
            if (animator != null)
            {
                animator.SetBool("front", true);
                animator.SetBool("back", false);
            }
            if (spineBillboard != null)
            {
                spineBillboard.isFlip = true;
            }
        }
        else if (direction == EDirection.Up)
        {
            if (animator != null)
            {
                animator.SetBool("front", false);
                animator.SetBool("back", true);
            }
            if (spineBillboard != null)
            {
                spineBillboard.isFlip = false;
            }
        }

        else if (direction == EDirection.Left)
        {
            if (animator != null)
            {
                animator.SetBool("front", false);
                animator.SetBool("back", true);
            }
            if (spineBillboard != null)
            {
                spineBillboard.isFlip = true;
            }
        }
        else if (direction == EDirection.Down)
        {
            if (animator != null)
            {
                animator.SetBool("front", true);
                animator.SetBool("back", false);
            }
            if (spineBillboard != null)
            {
                spineBillboard.isFlip = false;
            }
        }
    }
}
