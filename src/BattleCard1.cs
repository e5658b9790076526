/*
 * Turns raw pointer input into card gestures and places a battle card on the UI. OnPointerDown
 * opens a press, Update then decides each frame whether it has become a drag (pointer moved past
 * dragThreshold) or a hold (time past the game's hold threshold), and OnPointerUp closes it; the
 * Del_ delegates get those outcomes. SetCard and RefreshMana draw the card from its data.
 * ShowCard_*, MoveTo and FadeIn record a home place that ResetPosition returns to after a drag.
 * MoveTo glides there in a coroutine, and FadeOut reports the end of its animation once through a
 * stored callback.
 */
using System;
using System.Collections;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A card of the battle UI (hand, slot deck, deck top, active skill).
/// It reports presses, holds and drags through its Del_ delegates and moves to the places its panel gives it.
/// </summary>
public class BattleCard1 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Any of these may be left unset: every use checks for null, so a card without a back, mark or
    /// cost text still works.
    /// </summary>
    public Image cardImage;
    public Image skillImage;
    public Text nameText;
    public Text costText;
    public GameObject cardFront;
    public GameObject cardBack;
    public GameObject usingMark;

    /// <summary>
    /// Seconds a card takes to move to its place in the hand.
    /// </summary>
    public float moveTime = 0.2f;
    /// <summary>
    /// Screen distance the pointer has to move before a press becomes a drag.
    /// </summary>
    public float dragThreshold = 10f;

    /// <summary>
    /// The object the card goes back under when it is released.
    /// </summary>
    [NonSerialized] public GameObject parent;
    [NonSerialized] public AbstractRichCardBase card;
    /// <summary>
    /// Stays None until SetCard gives the card a role.
    /// </summary>
    [NonSerialized] public EBattleCard1Type runtimeType = EBattleCard1Type.None;

    /// <summary>
    /// Each delegate is optional and receives this card. Del_OnPointerUp fires only for a press
    /// that never became a drag; a drag ends with Del_EndDragging instead.
    /// </summary>
    [NonSerialized] public Action<BattleCard1> Del_BeginDragging;
    [NonSerialized] public Action<BattleCard1> Del_Dragging;
    [NonSerialized] public Action<BattleCard1> Del_EndDragging;
    [NonSerialized] public Action<BattleCard1> Del_OnPointerHold;
    [NonSerialized] public Action<BattleCard1> Del_OnPointerUp;
    [NonSerialized] public Action<BattleCard1> Del_OnPointerDown;

    private const string ANIM_FADE_IN = "FadeIn";
    private const string ANIM_FADE_OUT = "FadeOut";
    private const string ANIM_USING = "Using";

    /// <summary>
    /// The parent at Awake; HomeParent falls back to it while the parent field is null.
    /// </summary>
    private Transform originParent;
    // on the card's own object, where BattleCard1_FadeOutBehavior finds the card
    private Animator anim;

    /// <summary>
    /// Cleared by SetRaycastTarget(false) to make OnPointerDown ignore presses; ShowCard_* sets it
    /// again.
    /// </summary>
    private bool isRaycastTarget = true;
    /// <summary>
    /// Press state shared by OnPointerDown, Update and OnPointerUp; pressPosition is the mouse's
    /// screen point at the press.
    /// </summary>
    private bool isPointerDown = false;
    private bool isDragging = false;
    private bool holdSent = false;
    private float pressTime;
    private Vector3 pressPosition;

    /// <summary>
    /// The world position and local angles the card belongs at; hasHome is false only until Awake.
    /// </summary>
    private bool hasHome = false;
    private Vector3 homePosition;
    private Vector3 homeEulerAngles;
    private Coroutine moveCoroutine;

    private Action<BattleCard1> fadeOutCallback;

    private Transform HomeParent
    {
        get { return parent != null ? parent.transform : originParent; }
    }

    private void Awake()
    {
        // Taken before anything reparents the card, and the start position becomes home so
        // ResetPosition always has a place.
        originParent = transform.parent;
        SetHome(transform.position, transform.localEulerAngles);
        anim = GetComponent<Animator>();
    }

    #region Pointer
    public void OnPointerDown(PointerEventData eventData)
    {
        // A refused press leaves isPointerDown false, so Update and the matching OnPointerUp do
        // nothing for it either.
        if (!isRaycastTarget)
        {
            return;
        }

        isPointerDown = true;
        isDragging = false;
        holdSent = false;
        pressTime = 0f;
        pressPosition = Input.mousePosition;

        if (Del_OnPointerDown != null)
        {
            Del_OnPointerDown(this);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // An up with no accepted down is dropped, including one after HideCard or FadeOut cleared
        // the press.
        if (!isPointerDown)
        {
            return;
        }

        isPointerDown = false;
        if (isDragging)
        {
            isDragging = false;
            if (Del_EndDragging != null)
            {
                Del_EndDragging(this);
            }
        }
        else if (Del_OnPointerUp != null)
        {
            Del_OnPointerUp(this);
        }
    }

    private void Update()
    {
        if (!isPointerDown)
        {
            return;
        }

        if (!isDragging)
        {
            // With dragThreshold 10, a press at (100,200) and the pointer at (106,208) are 10
            // apart, so the drag begins; it lasts until the button is released.
            if (Vector3.Distance(Input.mousePosition, pressPosition) >= dragThreshold)
            {
                isDragging = true;
                // Stops any move so the coroutine does not fight whoever drags the card; MoveTo
                // during a drag only updates home.
                StopMove();
                if (Del_BeginDragging != null)
                {
                    Del_BeginDragging(this);
                }
            }
            else
            {
                // The hold timer runs only while the pointer stays within the threshold, and
                // holdSent limits the hold to once per press; a drag can still begin after it.
                pressTime += Time.deltaTime;
                if (!holdSent && pressTime >= GameDefinitions.Instance.BATTLE_HOLD_THRESHOLD)
                {
                    holdSent = true;
                    if (Del_OnPointerHold != null)
                    {
                        Del_OnPointerHold(this);
                    }
                }
            }
        }

        // Del_Dragging fires on the frame the drag begins and on every frame after while the
        // button is held.
        if (isDragging && Del_Dragging != null)
        {
            Del_Dragging(this);
        }
    }

    /// <summary>
    /// Clears the press without calling any delegate, so a hidden or fading card sends no up or
    /// drag end.
    /// </summary>
    private void ResetPointer()
    {
        isPointerDown = false;
        isDragging = false;
        holdSent = false;
        pressTime = 0f;
    }

    public void SetRaycastTarget(bool isTarget)
    {
        isRaycastTarget = isTarget;
    }
    #endregion

    #region Content
    public void SetCard(AbstractRichCardBase card, EBattleCard1Type type)
    {
        this.card = card;
        this.runtimeType = type;

        // An empty card clears the press and the using mark but leaves the images and texts as
        // they were.
        if (card == null)
        {
            ResetPointer();
            Trigger_Using(false);
            return;
        }

        // Deck cards show their back; skill cards keep their front but their texts and image are
        // untouched here, their icon coming from SetSkillIcon.
        bool isFaceDown = type == EBattleCard1Type.Deck;
        bool isSkill = type == EBattleCard1Type.ActiveSkill || type == EBattleCard1Type.InactiveSkill;

        if (cardFront != null)
        {
            cardFront.SetActive(!isFaceDown);
        }
        if (cardBack != null)
        {
            cardBack.SetActive(isFaceDown);
        }

        if (!isFaceDown && !isSkill)
        {
            if (nameText != null)
            {
                nameText.text = card.cardBaseExcel.cardName;
            }
            if (cardImage != null)
            {
                cardImage.sprite = StaticDataGetter.LoadUICardSprite(card.cardBaseExcel.imageName);
            }
            if (costText != null)
            {
                costText.text = card.cardLevelExcel.manaCost.ToString();
            }
        }

        Trigger_Using(false);
    }

    public void SetSkillIcon(PlayerBase player)
    {
        if (skillImage != null)
        {
            skillImage.sprite = StaticDataGetter.LoadActiveSkillIcon(player.characterCard.charCardExcel.activeSkillIconName);
        }
    }

    /// <summary>
    /// Greys the card out when its owner cannot pay for it.
    /// </summary>
    public void RefreshMana(int currentMana)
    {
        if (card == null)
        {
            return;
        }

        // Only a standard card from the deck can be unaffordable: cost 3 with mana 2 turns the
        // cost red and the image grey; any other card stays white.
        bool isAffordable = !(card.cardBaseExcel.cardType == ECardType.StandardCard
                              && card.isFromDeck
                              && currentMana < card.cardLevelExcel.manaCost);

        if (costText != null)
        {
            costText.color = isAffordable ? Color.white : Color.red;
        }
        if (cardImage != null)
        {
            cardImage.color = isAffordable ? Color.white : Color.gray;
        }
    }

    /// <summary>
    /// Shows whether the dragged card is over the board (being used) or still over the UI.
    /// </summary>
    public void Trigger_Using(bool isUsing)
    {
        if (usingMark != null)
        {
            usingMark.SetActive(isUsing);
        }
        // The mark is set either way, but the animator is only told while the object is active in
        // the hierarchy.
        if (anim != null && gameObject.activeInHierarchy)
        {
            anim.SetBool(ANIM_USING, isUsing);
        }
    }
    #endregion

    #region Show and move
    public void ShowCard_GlobalPos(Vector3 position)
    {
        gameObject.SetActive(true);
        StopMove();
        isRaycastTarget = true;

        transform.position = position;
        SetHome(transform.position, transform.localEulerAngles);
    }

    public void ShowCard_LocalPos(Vector3 localPosition)
    {
        gameObject.SetActive(true);
        StopMove();
        isRaycastTarget = true;

        Transform home = HomeParent;
        // Reparents keeping local values, so localPosition is measured in the home parent; home is
        // still stored as a world position.
        if (home != null && transform.parent != home)
        {
            transform.SetParent(home, false);
        }
        transform.localPosition = localPosition;
        transform.localEulerAngles = Vector3.zero;
        SetHome(transform.position, transform.localEulerAngles);
    }

    public void HideCard()
    {
        StopMove();
        ResetPointer();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the card to a place given in screen coordinates (see HandPanel) and turns it to the given angles.
    /// </summary>
    public void MoveTo(Vector3 screenPosition, Vector3 eulerAngles)
    {
        // Home is updated before the drag check so a card released after a drag goes back to the
        // newest place.
        Vector3 worldPosition = ScreenToWorld(screenPosition);
        SetHome(worldPosition, eulerAngles);

        if (isDragging)
        {
            // the card follows the pointer; it goes home when it is released
            return;
        }
        StartMove(worldPosition, eulerAngles);
    }

    /// <summary>
    /// Plays the fade-in and moves the card to its place in the hand.
    /// </summary>
    public void FadeIn(Vector3 screenPosition, Vector3 eulerAngles)
    {
        gameObject.SetActive(true);
        if (anim != null)
        {
            anim.SetTrigger(ANIM_FADE_IN);
        }
        MoveTo(screenPosition, eulerAngles);
    }

    /// <summary>
    /// Plays the fade-out; onFinish is called when it is over (OnAnimFinish_FadeOut).
    /// </summary>
    public void FadeOut(Action<BattleCard1> onFinish)
    {
        StopMove();
        ResetPointer();
        fadeOutCallback = onFinish;

        if (anim != null && gameObject.activeInHierarchy)
        {
            anim.SetTrigger(ANIM_FADE_OUT);
        }
        else
        {
            // nothing to play: the card is already gone from view
            OnAnimFinish_FadeOut();
        }
    }

    /// <summary>
    /// Called by BattleCard1_FadeOutBehavior when the fade-out state is left.
    /// </summary>
    public void OnAnimFinish_FadeOut()
    {
        // Cleared before the call so a second finish notice does nothing and the callback runs
        // once per FadeOut.
        Action<BattleCard1> callback = fadeOutCallback;
        fadeOutCallback = null;
        if (callback != null)
        {
            callback(this);
        }
    }

    /// <summary>
    /// Puts the card back under its parent at its last place.
    /// </summary>
    public void ResetPosition()
    {
        StopMove();
        Trigger_Using(false);

        Transform home = HomeParent;
        if (home != null && transform.parent != home)
        {
            // Reparenting keeps the world position, then the card snaps to the world-space home,
            // so home holds whatever the parent is.
            transform.SetParent(home, true);
        }
        if (hasHome)
        {
            transform.position = homePosition;
            transform.localEulerAngles = homeEulerAngles;
        }
    }

    private void SetHome(Vector3 position, Vector3 eulerAngles)
    {
        homePosition = position;
        homeEulerAngles = eulerAngles;
        hasHome = true;
    }

    private Vector3 ScreenToWorld(Vector3 screenPosition)
    {
        // Projects onto the plane of the parent's rect through the overlap canvas's camera; with
        // no rect parent, or a point that misses the plane, the screen point is used unchanged as
        // a world position.
        RectTransform rect = transform.parent as RectTransform;
        Camera uiCamera = null;
        if (OverlapUIManager.Instance != null && OverlapUIManager.Instance.myCanvas != null)
        {
            uiCamera = OverlapUIManager.Instance.myCanvas.worldCamera;
        }

        Vector3 worldPosition;
        if (rect != null && RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, screenPosition, uiCamera, out worldPosition))
        {
            return worldPosition;
        }
        return screenPosition;
    }

    private void StartMove(Vector3 targetPosition, Vector3 targetEulerAngles)
    {
        StopMove();
        // An inactive object cannot run a coroutine, so the card jumps straight to its place, as
        // it also does when moveTime is zero or less.
        if (moveTime <= 0f || !gameObject.activeInHierarchy)
        {
            transform.position = targetPosition;
            transform.localEulerAngles = targetEulerAngles;
            return;
        }
        moveCoroutine = StartCoroutine(C_Move(targetPosition, targetEulerAngles));
    }

    private void StopMove()
    {
        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
            moveCoroutine = null;
        }
    }

    private IEnumerator C_Move(Vector3 targetPosition, Vector3 targetEulerAngles)
    {
        Vector3 startPosition = transform.position;
        Vector3 startEulerAngles = transform.localEulerAngles;
        float time = 0f;

        // With moveTime 0.2 at 60 frames a second the loop runs about 12 frames; the ratio is
        // clamped to 1 on the last one, and the lines after the loop set the exact end.
        while (time < moveTime)
        {
            time += Time.deltaTime;
            float ratio = Mathf.Clamp01(time / moveTime);
            transform.position = Vector3.Lerp(startPosition, targetPosition, ratio);
            transform.localEulerAngles = new Vector3(
                LerpAngle(startEulerAngles.x, targetEulerAngles.x, ratio),
                LerpAngle(startEulerAngles.y, targetEulerAngles.y, ratio),
                LerpAngle(startEulerAngles.z, targetEulerAngles.z, ratio));
            yield return null;
        }

        transform.position = targetPosition;
        transform.localEulerAngles = targetEulerAngles;
        // Cleared so a later StopMove does not try to stop a finished coroutine.
        moveCoroutine = null;
    }

    private static float LerpAngle(float from, float to, float ratio)
    {
        // Wraps the difference into -180 to 180 to turn the short way: from 350 to 10, (-340 +
        // 540) % 360 - 180 = 20, so the card turns 20 degrees forward, not 340 back.
        float delta = ((to - from) % 360f + 540f) % 360f - 180f;
        return from + delta * ratio;
    }
    #endregion
}
