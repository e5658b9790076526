using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The counter of the rewards left in the chest (GetRewardPanel). It comes out of the chest and
/// fades in (FadeInCallBack when done), then pops each time a reward is taken out.
/// </summary>
public class GetReward_TotalSlotPanel : MonoBehaviour
{
    public Action FadeInCallBack;

    public Text numberText;
    public CanvasGroup canvasGroup;
    public Transform popTarget;

    public float fadeInTime = 0.4f;
    public float popTime = 0.2f;
    public float popScale = 1.3f;

    private Vector3 originPosition;
    private bool originSaved = false;
    private Coroutine fadeInCoroutine = null;
    private Coroutine popCoroutine = null;

    public void ShowTotalSlotsPanel(int totalSlots, Vector3 chestPosition)
    {
        // The first position is the resting place. It is saved once, so a replay that starts
        // mid-fade (at the chest) does not overwrite it.
        if (!originSaved)
        {
            originPosition = transform.position;
            originSaved = true;
        }

        gameObject.SetActive(true);
        SetText(totalSlots);

        // A new show stops the running fade so two coroutines don't fight over position and alpha.
        // Only the last fade calls FadeInCallBack.
        if (fadeInCoroutine != null)
        {
            StopCoroutine(fadeInCoroutine);
        }
        fadeInCoroutine = StartCoroutine(FadeIn(chestPosition));
    }

    public void SetText(int remainSlots)
    {
        numberText.text = remainSlots.ToString();
    }

    /// <summary>
    /// The pop played when a reward is taken out of the chest.
    /// </summary>
    public void StartAnim()
    {
        // Unity cannot start a coroutine on an inactive object, so pops are skipped while the
        // panel is hidden.
        if (!gameObject.activeInHierarchy)
            return;

        if (popCoroutine != null)
        {
            StopCoroutine(popCoroutine);
        }
        popCoroutine = StartCoroutine(Pop());
    }

    IEnumerator FadeIn(Vector3 chestPosition)
    {
        float elapsed = 0f;
        canvasGroup.alpha = 0f;
        transform.position = chestPosition;

        // A fadeInTime of 0 skips the loop and snaps straight to the end state.
        while (elapsed < fadeInTime)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / fadeInTime);
            transform.position = Vector3.Lerp(chestPosition, originPosition, t);
            canvasGroup.alpha = t;
            yield return null;
        }

        transform.position = originPosition;
        canvasGroup.alpha = 1f;
        fadeInCoroutine = null;

        if (FadeInCallBack != null)
        {
            FadeInCallBack();
        }
    }

    IEnumerator Pop()
    {
        Transform target = popTarget != null ? popTarget : transform;
        float elapsed = 0f;

        while (elapsed < popTime)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / popTime);
            // up to popScale at half time, back to 1 at the end
            float scale = 1f + (popScale - 1f) * (1f - Mathf.Abs(2f * t - 1f));
            // For example, popScale 1.3 at t = 0.25 gives 1.15.
            target.localScale = Vector3.one * scale;
            yield return null;
        }

        // Resets the scale exactly, which also covers a popTime of 0.
        target.localScale = Vector3.one;
        popCoroutine = null;
    }
}
