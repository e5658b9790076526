/*
 * Base for objects attached to a character to show a buff. It holds a count number shown as a
 * sprite, can fire an Active animator trigger, can mirror the number sprite, and destroys itself
 * on removal. Derived classes override RemoveGameObj, Active and SetCountNumSprite to add effects
 * or use other number art.
 */
using UnityEngine;

public class PossessBehaviorBase : FenleLinObject
{
    public Animator animator;
    public SpriteRenderer countNumberSprite;

    protected int countNumber;
    public int CountNumber { get { return countNumber; } }

    public virtual void RemoveGameObj(System.Action finishCallback = null)
    {
        // Unity defers Destroy until the end of the frame, so the callback still runs while the
        // object exists.
        Destroy(this.gameObject);
        finishCallback?.Invoke();
    }

    public virtual void Active(System.Action finishCallback = null)
    {
        if (animator != null)
        {
            animator.SetTrigger("Active");
        }
        // The callback fires right after the trigger is set, not when the animation ends.
        finishCallback?.Invoke();
    }

    public virtual void SetCountNumSprite(int num)
    {
        countNumber = num;
        if (countNumberSprite != null)
        {
            var numberSprite = StaticDataGetter.LoadNumber_Green(num);
            countNumberSprite.sprite = numberSprite;
            countNumberSprite.size = Vector2.one;
        }
        else
        {
            Debug.LogError("StepCount Not Set To Possess Object!!");
        }
    }

    public void SetCountNumberDirection(bool isFlip)
    {
        if (countNumberSprite != null)
        {
            if (isFlip)
            {
                countNumberSprite.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                countNumberSprite.transform.transform.localRotation = Quaternion.identity;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
