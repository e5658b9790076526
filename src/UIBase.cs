using System;
using UnityEngine;

/// <summary>
/// Base of every screen the UI managers handle (panel, popup, bar, cut-in).
/// What is seen lives under container; Show and Hide switch it and run the chains:
/// Show: OnShow -> OnShowAnimation -> OnShowAnimationStart -> OnShowAnimationOver -> OnShowOver -> callback.
/// Hide: OnHide -> OnHideAnimation -> OnHideAnimationOver (container off) -> callback.
/// A subclass that plays something first (e.g. waits a frame in OnShowAnimation) calls the
/// base method when it is done, and the chain goes on from there.
/// </summary>
public class UIBase : MonoBehaviour {

    public GameObject container;

    /// <summary>
    /// True from Hide until OnHideAnimationOver; Show sets it back to false.
    /// </summary>
    [NonSerialized]
    public bool isDeleting = false;

    private Animator animator;
    private Canvas canvas;

    private Action onShowFinish;
    private Action onHideFinish;

    protected Animator Animator {
        get {
            if (animator == null)
                animator = GetComponent<Animator>();
            return animator;
        }
    }

    /// <summary>
    /// A new Show replaces a pending callback, so the callback from an unfinished earlier Show
    /// never runs.
    /// </summary>
    public void Show(Action onFinishCallback = null) {
        onShowFinish = onFinishCallback;
        isDeleting = false;
        container.SetActive(true);
        OnShow();
        OnShowAnimation();
    }

    public void Hide(Action onFinishCallback = null) {
        onHideFinish = onFinishCallback;
        // The container stays on until OnHideAnimationOver, so a subclass that delays the base
        // call keeps the screen visible meanwhile.
        isDeleting = true;
        OnHide();
        OnHideAnimation();
    }

    protected virtual void OnShow() {
    }

    protected virtual void OnHide() {
    }

    protected virtual void OnShowAnimation() {
        OnShowAnimationStart();
        OnShowAnimationOver();
    }

    protected virtual void OnHideAnimation() {
        OnHideAnimationOver();
    }

    public virtual void OnShowAnimationStart() {
    }

    public virtual void OnShowAnimationOver() {
        OnShowOver();

        // Cleared before calling, so a callback that calls Show again keeps its new callback.
        Action callback = onShowFinish;
        onShowFinish = null;
        if (callback != null)
            callback();
    }

    public virtual void OnHideAnimationOver() {
        container.SetActive(false);
        isDeleting = false;

        Action callback = onHideFinish;
        onHideFinish = null;
        if (callback != null)
            callback();
    }

    public virtual void OnShowOver() {
    }

    public int getCanvasOrder() {
        Canvas myCanvas = GetCanvas();
        return myCanvas != null ? myCanvas.sortingOrder : 0;
    }

    public void setCanvasOrder(int order) {
        Canvas myCanvas = GetCanvas();
        if (myCanvas == null)
            return;

        // overrideSorting lets this canvas use its own sortingOrder instead of its parent's.
        myCanvas.overrideSorting = true;
        myCanvas.sortingOrder = order;
    }

    private Canvas GetCanvas() {
        if (canvas == null)
            canvas = GetComponent<Canvas>();
        return canvas;
    }
}
