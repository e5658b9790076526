using System;
using System.Collections.Generic;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Map editor: the four arrows of the slot select tab. Only the directions the current slot can go on are shown,
/// the start direction of the picked start point is highlighted, and a click on an arrow changes it.
/// </summary>
public class Editor_DirectionPanel : MonoBehaviour
{
    private static readonly Color NORMAL_COLOR = Color.white;
    private static readonly Color HIGHLIGHT_COLOR = Color.red;

    [SerializeField]
    private Button upButton;
    [SerializeField]
    private Button rightButton;
    [SerializeField]
    private Button downButton;
    [SerializeField]
    private Button leftButton;

    public Action<EDirection> onChangeDirectionDelegate;

    /// <summary>
    /// Empty until ShowDirections is called, so a click before that is refused by
    /// OnClick_Direction.
    /// </summary>
    private List<EDirection> shownDirections = new List<EDirection>();

    /// <summary>
    /// Shows the arrows of these directions and hides the others (null hides them all).
    /// </summary>
    public void ShowDirections(List<EDirection> directions)
    {
        // Copied, so a later change to the caller's list does not change which arrows answer a
        // click.
        shownDirections = directions != null ? new List<EDirection>(directions) : new List<EDirection>();

        SetButton(upButton, EDirection.Up);
        SetButton(rightButton, EDirection.Right);
        SetButton(downButton, EDirection.Down);
        SetButton(leftButton, EDirection.Left);
    }

    /// <summary>
    /// Highlights the arrow of this direction (Middle highlights none).
    /// </summary>
    public void highlightDirection(EDirection direction)
    {
        // Any other value, such as Middle, leaves all four arrows in the normal color.
        SetButtonColor(upButton, direction == EDirection.Up);
        SetButtonColor(rightButton, direction == EDirection.Right);
        SetButtonColor(downButton, direction == EDirection.Down);
        SetButtonColor(leftButton, direction == EDirection.Left);
    }

    /// <summary>
    /// An arrow is clicked (the name of an EDirection).
    /// </summary>
    public void OnClick_Direction(string direction)
    {
        EDirection chosen;
        // A name that does not parse, or a direction whose arrow is hidden, is refused: nothing is
        // highlighted and the delegate is not called.
        if (!Enum.TryParse(direction, out chosen) || !shownDirections.Contains(chosen))
        {
            Debug.LogWarning("Editor_DirectionPanel: no arrow " + direction);
            return;
        }

        // The highlight is set before the delegate, so it shows even when nobody listens.
        highlightDirection(chosen);
        if (onChangeDirectionDelegate != null)
        {
            onChangeDirectionDelegate(chosen);
        }
    }

    private void SetButton(Button button, EDirection direction)
    {
        // An arrow not assigned in the inspector is skipped, for both visibility and listener.
        if (button == null)
        {
            return;
        }

        // Hidden arrows still get a listener; OnClick_Direction refuses their direction anyway.
        button.gameObject.SetActive(shownDirections.Contains(direction));
        string directionName = direction.ToString();
        // Listeners from an earlier ShowDirections call are removed, so a click never calls the
        // delegate more than once.
        button.onClick.RemoveAllListeners();
        // The name is passed and parsed back, the same path a button set up to call
        // OnClick_Direction with a string takes.
        button.onClick.AddListener(() => OnClick_Direction(directionName));
    }

    private void SetButtonColor(Button button, bool isHighlight)
    {
        if (button != null && button.image != null)
        {
            button.image.color = isHighlight ? HIGHLIGHT_COLOR : NORMAL_COLOR;
        }
    }
}
