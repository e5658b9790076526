using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a number in the Text on the same object. SetNumber(n, true) counts the shown number
/// towards n over a few frames; numbers set while counting are queued and reached in turn.
/// </summary>
[RequireComponent(typeof(Text))]
public class UI_ScrollingNumber : MonoBehaviour
{
    public float animationTime = 0.5f;

    private Text mText;
    private int currentNumber = 0;
    private Queue<int> targetQueue = new Queue<int>();

    private Text NumberText
    {
        get
        {
            // The Text is fetched on first use. One is added if RequireComponent did not provide
            // it.
            if (mText == null)
            {
                mText = GetComponent<Text>();
                if (mText == null)
                {
                    mText = gameObject.AddComponent<Text>();
                }
            }
            return mText;
        }
    }

    public void SetAnimationTime(float time)
    {
        animationTime = time;
    }

    /// <summary>
    /// Drops the numbers still waiting to be counted to and stops counting.
    /// </summary>
    public void ClearQueue()
    {
        targetQueue.Clear();
        StopAllCoroutines();
    }

    public void SetNumber(int number, bool scroll)
    {
        // Coroutines cannot run on an inactive object. A time of 0 or less has nothing to count
        // over. In these cases the number is shown at once, and pending targets are dropped so
        // they are not counted to later.
        if (!scroll || !gameObject.activeInHierarchy || animationTime <= 0f)
        {
            ClearQueue();
            ShowNumber(number);
            return;
        }

        targetQueue.Enqueue(number);

        // (re)start the counting from the number now shown; the queue keeps what is left to do
        StopAllCoroutines();
        StartCoroutine(ScrollQueue());
    }

    IEnumerator ScrollQueue()
    {
        while (targetQueue.Count > 0)
        {
            // Each step starts from the text on screen, so a restart continues from the number
            // last shown.
            int from = ReadShownNumber();
            int to = targetQueue.Peek();
            float elapsed = 0f;

            while (elapsed < animationTime)
            {
                // The yield comes first, so the first change appears one frame later.
                yield return null;
                elapsed += Time.deltaTime;
                float t = Mathf.Clamp01(elapsed / animationTime);
                // For example, from 10 to 20 with animationTime 0.5: after 0.25 s, t is 0.5 and 15
                // is shown.
                ShowNumber(Mathf.RoundToInt(Mathf.Lerp(from, to, t)));
            }

            ShowNumber(to);
            // The target is dequeued only once it is reached. A restart from SetNumber therefore
            // counts to the same head target again.
            targetQueue.Dequeue();
        }
    }

    int ReadShownNumber()
    {
        int shown;
        if (int.TryParse(NumberText.text, out shown))
        {
            return shown;
        }
        // If the text is not an integer, the last number set is used.
        return currentNumber;
    }

    void ShowNumber(int number)
    {
        currentNumber = number;
        NumberText.text = number.ToString();
    }
}
