using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;

/// <summary>
/// The card piece bar of CardLevelUpPanel. It slides in (StartMoveAnim), then the pieces the
/// level up costs are counted away and the bar fades out (StartFade); CallBack is called after that.
/// </summary>
public class LevelUpCard_Progress : MonoBehaviour
{
    public Action CallBack;

    public Image scrollImage;
    public Text pieceText;
    public CanvasGroup cg;
    public RectTransform moveObject;

    public Vector2 moveOffset = new Vector2(0f, -200f);
    public float moveTime = 0.3f;
    public float consumeTime = 0.6f;
    public float fadeTime = 0.3f;

    private int startPiece;
    private int requirePiece;
    private Vector2 originPosition;
    private bool originSaved = false;

    private int RemainPiece
    {
        // Never negative: 3 owned with 5 required gives 0.
        get { return Mathf.Max(0, startPiece - requirePiece); }
    }

    /// <summary>
    /// Called before the level up is applied: cardDb still holds the pieces owned before it.
    /// </summary>
    public void Init(int requireCardPiece, CardDBEntity cardDb)
    {
        // Stops any earlier slide or count before resetting.
        StopAllCoroutines();

        // At least 1, so ShowPiece never divides by zero. A required count of 0 shows as x/1.
        requirePiece = Mathf.Max(1, requireCardPiece);
        startPiece = cardDb.CardPiece;

        // The origin is saved on the first Init only, so later calls don't take an offset position
        // as the origin.
        SaveOrigin();
        // Starts hidden, offset by moveOffset (200 below by default).
        moveObject.anchoredPosition = originPosition + moveOffset;
        cg.alpha = 0f;
        ShowPiece(startPiece);
    }

    public void StartMoveAnim()
    {
        StopAllCoroutines();
        StartCoroutine(MoveIn());
    }

    public void StartFade()
    {
        StopAllCoroutines();
        StartCoroutine(ConsumeAndFade());
    }

    /// <summary>
    /// The panel closes: back to the hidden starting state.
    /// </summary>
    public void FinishOpen()
    {
        StopAllCoroutines();
        cg.alpha = 0f;
        if (originSaved)
        {
            moveObject.anchoredPosition = originPosition;
        }
    }

    /// <summary>
    /// Skip: shows the end state at once, without calling CallBack.
    /// </summary>
    public void AnimQuickEnd()
    {
        StopAllCoroutines();
        ShowPiece(RemainPiece);
        cg.alpha = 0f;
        if (originSaved)
        {
            moveObject.anchoredPosition = originPosition;
        }
    }

    IEnumerator MoveIn()
    {
        Vector2 from = originPosition + moveOffset;
        float elapsed = 0f;
        while (elapsed < moveTime)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / moveTime);
            moveObject.anchoredPosition = Vector2.Lerp(from, originPosition, t);
            cg.alpha = t;
            yield return null;
        }
        moveObject.anchoredPosition = originPosition;
        cg.alpha = 1f;
    }

    IEnumerator ConsumeAndFade()
    {
        // Snaps to the shown state first, so the count works even if MoveIn was cut short.
        moveObject.anchoredPosition = originPosition;
        cg.alpha = 1f;

        float elapsed = 0f;
        while (elapsed < consumeTime)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / consumeTime);
            // For example, 12 owned with 5 required counts 12 down to 7. The fill stays clamped at
            // 1 while the count is above 5.
            ShowPiece(Mathf.RoundToInt(Mathf.Lerp(startPiece, RemainPiece, t)));
            yield return null;
        }
        ShowPiece(RemainPiece);

        elapsed = 0f;
        while (elapsed < fadeTime)
        {
            elapsed += Time.deltaTime;
            cg.alpha = 1f - Mathf.Clamp01(elapsed / fadeTime);
            yield return null;
        }
        cg.alpha = 0f;

        // CallBack runs only after the full fade. FinishOpen and AnimQuickEnd stop the coroutine,
        // so it is never called then.
        if (CallBack != null)
        {
            CallBack();
        }
    }

    void ShowPiece(int piece)
    {
        pieceText.text = string.Format("{0}/{1}", piece, requirePiece);
        scrollImage.fillAmount = Mathf.Clamp01((float)piece / requirePiece);
    }

    void SaveOrigin()
    {
        if (!originSaved)
        {
            originPosition = moveObject.anchoredPosition;
            originSaved = true;
        }
    }
}
