using System;
using System.Collections.Generic;
using FenleLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Map editor: one row of the sundry setting tab. It shows one sundry of the map; its model name and direction
/// can be changed and applied (refresh), or the sundry deleted.
/// </summary>
public class Editor_SundryObjectUI : MonoBehaviour
{
    /// <summary>
    /// The order of the dropdown options.
    /// </summary>
    private static readonly EDirection[] DIRECTIONS = new EDirection[]
    {
        EDirection.Up, EDirection.Right, EDirection.Down, EDirection.Left
    };

    public SundryObjectBase data;

    [SerializeField]
    private Text txtInfo;
    public InputField inpModelname;
    [SerializeField]
    private Dropdown directionDropdown;

    public Action<Editor_SundryObjectUI> OnClickRefreshDelegate;
    public Action<Editor_SundryObjectUI> OnClickDeleteDelegate;

    public void SetData(SundryObjectBase data)
    {
        this.data = data;

        // For example "3 " followed by the class name of the sundry.
        txtInfo.text = data.index.ToString() + " " + data.GetType().Name;
        inpModelname.text = data.GetPrefabName();

        List<string> options = new List<string>();
        foreach (EDirection direction in DIRECTIONS)
        {
            options.Add(direction.ToString());
        }
        // A direction outside the four, such as Middle, gets an extra option so the dropdown can
        // show it; without it IndexOf would return -1.
        if (Array.IndexOf(DIRECTIONS, data.direction) < 0)
        {
            options.Add(data.direction.ToString());
        }
        directionDropdown.ClearOptions();
        directionDropdown.AddOptions(options);
        // Always found, because the data's direction is among the options.
        directionDropdown.value = options.IndexOf(data.direction.ToString());
    }

    /// <summary>
    /// The direction picked in the dropdown.
    /// </summary>
    public EDirection GetCurDirection()
    {
        // Before SetData there are no options, so the data's own direction is returned.
        if (directionDropdown.options.Count == 0)
        {
            return data.direction;
        }
        // Options are made from EDirection names, so the text always parses back.
        return (EDirection)Enum.Parse(typeof(EDirection), directionDropdown.options[directionDropdown.value].text);
    }

    public void OnClick_Refresh()
    {
        if (OnClickRefreshDelegate != null)
        {
            OnClickRefreshDelegate(this);
        }
    }

    public void OnClick_Delete()
    {
        if (OnClickDeleteDelegate != null)
        {
            OnClickDeleteDelegate(this);
        }
    }
}
