/*
 * StartCountdown sets the time and shows the timer. Each frame, Update takes off the elapsed time
 * and redraws; at zero it stops, hides the timer and calls Del_WhenTimesUp once. StopCountdown
 * hides the timer without calling it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down the time left for the current action and calls Del_WhenTimesUp when it runs out.
/// </summary>
public class TurnTimerObject : MonoBehaviour
{
    public GameObject timerRoot;
    public Text timeText;
    public Image timeFillImage;

    public Action Del_WhenTimesUp;

    private float totalTime;
    private float remainTime;
    private bool isCounting = false;

    public void StartCountdown(float turnTime)
    {
        totalTime = turnTime;
        remainTime = turnTime;
        // A time of zero or less shows no timer and never calls Del_WhenTimesUp.
        isCounting = turnTime > 0f;

        if (timerRoot != null)
        {
            timerRoot.SetActive(isCounting);
        }
        RefreshDisplay();
    }

    public void StopCountdown()
    {
        isCounting = false;
        remainTime = 0f;

        if (timerRoot != null)
        {
            timerRoot.SetActive(false);
        }
    }

    private void Update()
    {
        if (!isCounting)
        {
            return;
        }

        remainTime -= Time.deltaTime;
        if (remainTime <= 0f)
        {
            remainTime = 0f;
            isCounting = false;
            RefreshDisplay();

            if (timerRoot != null)
            {
                timerRoot.SetActive(false);
            }
            if (Del_WhenTimesUp != null)
            {
                Del_WhenTimesUp();
            }
            return;
        }

        RefreshDisplay();
    }

    private void RefreshDisplay()
    {
        if (timeText != null)
        {
            // Seconds are rounded up: 2.3 left shows 3, so 0 shows only when time is up.
            timeText.text = ((int)Math.Ceiling(remainTime)).ToString();
        }
        if (timeFillImage != null)
        {
            // The fill is the share of time left, e.g. 4.5 of 9 seconds gives 0.5; a zero total
            // gives 0.
            timeFillImage.fillAmount = totalTime > 0f ? remainTime / totalTime : 0f;
        }
    }
}
