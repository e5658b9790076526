/*
 * Shows a button for each direction the character may take and reports the player's pick at most
 * once. SetData copies the allowed directions, shows only their buttons, wires each one to
 * OnClick_Direction with its direction's name, and lists the names in the text. OnClick_Direction
 * parses the name and refuses a direction that is not allowed. It then clears the callback before
 * hiding the panel and calling it.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arrows over a character at a crossroad: the player picks the direction to go on.
/// </summary>
public class BattleDestinationPanel : UIPanelBase
{
    public Button upButton;
    public Button downButton;
    public Button leftButton;
    public Button rightButton;
    public Text descText;

    private List<EDirection> allowDirections = new List<EDirection>();
    private Action<EDirection> onSelected;

    public void SetData(List<EDirection> directions, Action<EDirection> callback)
    {
        onSelected = callback;
        // The list is copied, so later changes to the caller's list do not change which directions
        // are accepted. Null gives an empty list, which hides all four buttons and rejects every
        // click.
        allowDirections = directions != null ? new List<EDirection>(directions) : new List<EDirection>();

        SetButton(upButton, EDirection.Up);
        SetButton(downButton, EDirection.Down);
        SetButton(leftButton, EDirection.Left);
        SetButton(rightButton, EDirection.Right);

        if (descText != null)
        {
            List<string> names = new List<string>();
            foreach (EDirection direction in allowDirections)
            {
                names.Add(direction.ToString());
            }
            descText.text = string.Join(" / ", names.ToArray());
        }
    }

    /// <summary>
    /// The player goes on in this direction (the name of an EDirection).
    /// </summary>
    public void OnClick_Direction(string direction)
    {
        if (onSelected == null)
        {
            return;
        }

        EDirection chosen;
        if (!Enum.TryParse(direction, out chosen) || !allowDirections.Contains(chosen))
        {
            DorvimexLogger.LogWarning("BattleDestinationPanel: cannot go " + direction);
            return;
        }

        // The callback is taken out and cleared before the panel hides and it runs. A second click
        // then returns at the null check above, until SetData sets a new callback.
        Action<EDirection> callback = onSelected;
        onSelected = null;
        WorldFlatUIManager.Instance.HidePanel<BattleDestinationPanel>();
        callback(chosen);
    }

    private void SetButton(Button button, EDirection direction)
    {
        if (button == null)
        {
            return;
        }

        button.gameObject.SetActive(allowDirections.Contains(direction));
        string directionName = direction.ToString();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => OnClick_Direction(directionName));
    }
}
