using System;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets the player choose the number of steps of the next move (remote dice).
/// The callback gets the chosen step, or -1 when the choice is cancelled.
/// </summary>
public class StepControlPanel : UIPopupBase
{
    public const int MIN_STEP = 1;
    public const int MAX_STEP = 6;

    public Button stepButtonTemplate;
    public Transform stepButtonRoot;
    public Text descText;

    private List<Button> stepButtons = new List<Button>();
    private Action<int> onSelected;

    /// <summary>
    /// The choice must be made here: a click on the background cancels it instead of hiding the popup.
    /// </summary>
    public override bool AutoHideByBlackBackground
    {
        get { return false; }
    }

    public override void OnHide_ByBlackBackground()
    {
        OnClick_Cancel();
    }

    public void SetData(Action<int> callback)
    {
        onSelected = callback;

        // Buttons are built only on the first SetData. Later calls just replace the callback, so
        // the panel can be reopened without duplicating buttons.
        if (stepButtons.Count == 0)
        {
            for (int step = MIN_STEP; step <= MAX_STEP; step++)
            {
                Button button = Instantiate(stepButtonTemplate, stepButtonRoot);
                button.name = "Step_" + step;
                button.gameObject.SetActive(true);

                if (button.image != null)
                {
                    button.image.sprite = StaticDataGetter.LoadDiceNum_Step(step);
                }
                Text stepText = button.GetComponentInChildren<Text>();
                if (stepText != null)
                {
                    stepText.text = step.ToString();
                }

                // A for-loop variable is shared by all iterations. Without this copy every button
                // would report the value after the loop ends, which is 7.
                int chosenStep = step;
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => OnClick_Step(chosenStep));
                stepButtons.Add(button);
            }
            // The template is hidden after cloning so it does not show as an extra button; each
            // clone was activated explicitly above.
            stepButtonTemplate.gameObject.SetActive(false);
        }

        if (descText != null)
        {
            descText.text = MIN_STEP + " - " + MAX_STEP;
        }
    }

    /// <summary>
    /// The player chooses to move this many steps.
    /// </summary>
    public void OnClick_Step(int step)
    {
        if (onSelected == null)
        {
            return;
        }
        // Steps outside 1–6 are logged and ignored, which leaves the choice open.
        if (step < MIN_STEP || step > MAX_STEP)
        {
            DorvimexLogger.LogWarning("StepControlPanel: step " + step + " is out of range");
            return;
        }
        Finish(step);
    }

    public void OnClick_Cancel()
    {
        if (onSelected == null)
        {
            return;
        }
        Finish(-1);
    }

    private void Finish(int step)
    {
        // Clearing before invoking reports the result at most once. A callback that calls SetData
        // again keeps its new callback.
        Action<int> callback = onSelected;
        onSelected = null;

        if (callback != null)
        {
            callback(step);
        }
    }
}
