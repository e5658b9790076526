using System;
using UnityEngine;

/// <summary>
/// The big "Battle" button of the main lobby. What it does is set by its owner (MainPanel).
/// </summary>
public class StartMatchButtonPanel : MonoBehaviour
{
    public Action Onclick_Function;

    public void OnClick_StartMatch()
    {
        // Does nothing until the owner assigns a function.
        if (Onclick_Function != null)
        {
            Onclick_Function();
        }
    }
}
