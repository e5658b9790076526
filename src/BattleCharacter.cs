/*
 * Presents a player on the battle board. It holds the player's data and eases the animator's Speed
 * parameter toward a target each frame. It fires named animation triggers after clearing stale
 * ones, and relays attack animation events to callbacks supplied with each attack. Awake wires the
 * attached event receiver to OnAttackTrigger and OnAttackFinish, so an Attack call is answered
 * later when the animation reports its hit and its end. It also owns an optional arrow that turns
 * with the character, and numbers the god buffs held in PossessBuffs.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using FenleLin;

public class BattleCharacter : FenleLinObject
{
    public FenleLin.PlayerBase playerBaseData { get { return mPlayerBaseData; } }
    private FenleLin.PlayerBase mPlayerBaseData;

    public Animator animator;
    public CharacterAnimEventReciever eventReciever;
    public Transform headPos;
    public Transform godPos;
    public PossessUI_HeadHPBar hpBar;

    public PossessDiceStep diceStep;
    protected CharacterArrow characterArrow;
    /// <summary>
    /// Callbacks for the attack in progress: Attack replaces both, and OnAttackFinish clears both
    /// after the finish callback has run.
    /// </summary>
    private System.Action<BattleCharacter> onAttackTriggerDelegate;
    private System.Action<BattleCharacter> onAttackFinishDelegate;

    /// <summary>
    /// Buffs keyed by int; SetPossessGodOrder walks this to number the gods among them.
    /// </summary>
    public Dictionary<int, PossessBehaviorBase> PossessBuffs = new Dictionary<int, PossessBehaviorBase>();

    /// <summary>
    /// currentSpeed is the value last sent to the animator and targetSpeed is where UpdateSpeed
    /// heads; the public setters clamp both to 0..1.
    /// </summary>
    private float currentSpeed;
    private float targetSpeed;

    private const float MOVE_SPEED_ACCELERATION_RATIO = 5f;
    private const float MIN_MOVE_SPEED_ACCELERATION = 0.5f;

    protected bool shouldShowArrow = true;

    private void Awake()
    {
        // Without a receiver, nothing in this class is wired to call OnAttackTrigger or
        // OnAttackFinish, so Attack only sets the trigger.
        if (eventReciever != null)
        {
            eventReciever.OnAttackTrigger = OnAttackTrigger;
            eventReciever.OnAttackFinish = OnAttackFinish;
        }
    }

    void Start()
    {
    }

    public virtual void Update()
    {
        UpdateSpeed(Time.deltaTime);
    }

    public void SetPlayerData(FenleLin.PlayerBase data)
    {
        this.mPlayerBaseData = data;
    }

    //共用部分 Arrow
    public void InitArrowObjects(bool isSelf)
    {
        // The arrow is created once, so the isSelf choice of the first call stays for later calls.
        if (shouldShowArrow == true)
        {
            if (characterArrow == null)
            {
                characterArrow = CharacterArrow.CreateNewInstance(isSelf);
                characterArrow.transform.SetParent(transform);
                characterArrow.transform.localScale = Vector3.one;
                characterArrow.transform.localPosition = Vector3.zero;
            }
        }
    }

    protected void UpdateSpeed(float deltaTime)
    {
        // The rate is five times the gap but never below 0.5 per second, so the approach slows
        // near the target without stalling. Example: going from 0 toward 1 in 0.1 s frames, the
        // rate is 5 and speed reaches 0.5, then the rate is 2.5 and speed reaches 0.75.
        if (!Mathf.Approximately(currentSpeed, targetSpeed))
        {
            if (currentSpeed > targetSpeed)
            {
                float acceleration = Mathf.Max((currentSpeed - targetSpeed) * MOVE_SPEED_ACCELERATION_RATIO, MIN_MOVE_SPEED_ACCELERATION);
                currentSpeed -= (acceleration * deltaTime);
                // The lower bound keeps speed from going negative; the upper bound is the value
                // itself, so nothing else is capped.
                currentSpeed = Mathf.Clamp(currentSpeed, 0, currentSpeed);
            }
            else if (currentSpeed < targetSpeed)
            {
                float acceleration = Mathf.Max((targetSpeed - currentSpeed) * MOVE_SPEED_ACCELERATION_RATIO, MIN_MOVE_SPEED_ACCELERATION);
                currentSpeed += (acceleration * deltaTime);
                // Caps at the target so a long frame cannot overshoot it.
                currentSpeed = Mathf.Clamp(currentSpeed, 0, targetSpeed);
            }

            SetSpeed(currentSpeed);
        }
    }

    /// <summary>
    /// Sets only the target; Update then eases the animator toward it.
    /// </summary>
    public void SetApproximationSpeed(float speed)
    {
        speed = Mathf.Clamp01(speed);
        targetSpeed = speed;
    }

    /// <summary>
    /// Sets current and target together, so UpdateSpeed sees no gap and the change is immediate.
    /// </summary>
    public void SetDirectSpeed(float speed)
    {
        speed = Mathf.Clamp01(speed);
        SetSpeed(speed);
        targetSpeed = speed;
    }

    protected void SetSpeed(float speed)
    {
        currentSpeed = speed;
        if (animator != null)
        {
            animator.SetFloat("Speed", speed);
        }
    }

    public void SetAnimTriggerEvent(FenleLin.CharacterEvent triggerEvent)
    {
        SetAnimTriggerEvent(triggerEvent.ToString());
    }

    public void SetAnimTriggerEvent(string triggerEvent)
    {
        RoleAudioFaceParam roleAudioFaceParam;
        // The role is found by casting the character card's table ID to RoleId; the matching event
        // entry's State names the animator trigger.
        roleAudioFaceParam = AudioResource.RoleAudioParam((RoleId)this.mPlayerBaseData.characterCard.cardBaseExcel.ID);
        // A role with no parameters leaves the animator untouched.
        if (roleAudioFaceParam == null)
            return;
        string animTriggerName = roleAudioFaceParam.Datas.Find(x => x.EventName == triggerEvent).State.ToString();
        // Clearing pending triggers first keeps an earlier, unconsumed trigger from firing after
        // this one.
        ResetAllAnimTrigger();
        animator.SetTrigger(animTriggerName);
    }

    public void SetAnimHappy()
    {
        ResetAllAnimTrigger();
        animator.SetTrigger("Happy");
    }

    public void SetAnimHurt()
    {
        ResetAllAnimTrigger();
        animator.SetTrigger("Hurt");
    }

    public void SetAnimFreeze()
    {
        ResetAllAnimTrigger();
        animator.SetTrigger("Freeze");
    }

    public void SetAnimNormalWalk()
    {
        ResetAllAnimTrigger();
        animator.SetTrigger("Idle");
    }

    public void SetAnimDisFreeze()
    {
        // Removes the freeze effect before the thaw trigger; this setter and SetAnimDisSleepWalk
        // leave pending triggers in place.
        DisplayerHandler.Instance.SetSpecialEffect(this, ESpecialEffect.Freeze, false);
        animator.SetTrigger("DisFreeze");
    }

    public void SetAnimDisSleepWalk()
    {
        animator.SetTrigger("DisSleepwalk");
    }

    /// <summary>
    /// Resets the trigger named after each PlayerState value below MAX, except the states listed in
    /// the check.
    /// </summary>
    private void ResetAllAnimTrigger()
    {
        //base trigger
        for (int i = 0; i < (int)PlayerState.MAX; i++)
        {
            if (i == (int)(PlayerState.NormalWalk) || i == (int)(PlayerState.MAX) || i == (int)(PlayerState.Happy)
                || i == (int)(PlayerState.MULTIJUMP) || i == (int)(PlayerState.FREEZE))//狀態排除，無需動畫轉換
            {
                continue;
            }
            animator.ResetTrigger(((PlayerState)i).ToString());
        }
    }

    public virtual void TurnStart()
    {
    }

    public virtual void TurnEnd()
    {

    }

    /// <summary>
    /// Stores both callbacks and then fires AtkGen; a second call before the finish event replaces
    /// the first attack's callbacks.
    /// </summary>
    public void Attack(System.Action<BattleCharacter> onAttackFinishDelegate = null, System.Action<BattleCharacter> onAttackTriggerDelegate = null)
    {
        this.onAttackFinishDelegate = onAttackFinishDelegate;
        this.onAttackTriggerDelegate = onAttackTriggerDelegate;
        if (animator != null)
        {
            animator.SetTrigger("AtkGen");
        }
    }

    /// <summary>
    /// Runs the finish callback and then clears both callbacks, so a later event with no new Attack
    /// does nothing.
    /// </summary>
    public void OnAttackFinish()
    {
        if (onAttackFinishDelegate != null)
        {
            onAttackFinishDelegate(this);
        }

        onAttackTriggerDelegate = null;
        onAttackFinishDelegate = null;
    }

    /// <summary>
    /// The callback is not cleared here, so it runs for each trigger event raised during the
    /// attack.
    /// </summary>
    public void OnAttackTrigger()
    {
        if (onAttackTriggerDelegate != null)
        {
            onAttackTriggerDelegate(this);
        }
    }

    public override void SetRotation(FenleLin.EDirection direction)
    {
        base.SetRotation(direction);
        // Keeps the arrow facing the same way as the character.
        SetArrowRotation(direction);
    }

    public void SetArrowRotation(FenleLin.EDirection direction)
    {
        if (characterArrow != null)
        {
            characterArrow.SetRotation(direction);
        }
    }

    public void ShowArrow(bool bo)
    {
        if (characterArrow != null)
        {
            characterArrow.gameObject.SetActive(bo);
        }
    }

    #region 解決多神的問題，讓多神依照先手後手排列，上下顯示分開

    /// <summary>
    /// The first pass gives each god its position 0, 1, 2… in dictionary enumeration order, and the
    /// second tells each the total. With two gods the orders are 0 and 1 and the count is 2.
    /// IsSubclassOf is strict, so an object whose type is exactly PossessGodBase is not counted.
    /// </summary>
    public void SetPossessGodOrder()
    {
        int i = 0;
        foreach (KeyValuePair<int, PossessBehaviorBase> keyValue in PossessBuffs)
        {
            if (keyValue.Value.GetType().IsSubclassOf(typeof(PossessGodBase)))
            {
                PossessGodBase possessGod = (PossessGodBase)keyValue.Value;
                possessGod.SetOrder(i);
                i++;
            }
        }
        foreach (KeyValuePair<int, PossessBehaviorBase> keyValue in PossessBuffs)
        {
            if (keyValue.Value.GetType().IsSubclassOf(typeof(PossessGodBase)))
            {
                PossessGodBase possessGod = (PossessGodBase)keyValue.Value;
                possessGod.SetGodNum(i);
            }
        }
    }

    #endregion

    public virtual void EnterBattle(FenleLin.StartPointData pos)
    {
        // Places the character at the start point's grid coordinates.
        SetToFenleLinPosition(pos.x, pos.y);
    }

    public virtual void RefreshPossessObject()
    {

    }
}
