using System;
using UnityEngine;

/// <summary>
/// Receives the animation events placed at the end of a panel's show and hide clips
/// and hands them to the panel that waits for them (see BattleInputPanel1.Anim_ShowPanel / Anim_HidePanel).
/// </summary>
public class AnimCallBack : MonoBehaviour
{
    public Action showAnimCallback;
    public Action hideAnimCallback;

    /// <summary>
    /// Animation event: the show clip has finished.
    /// </summary>
    public void ShowAnimCallback()
    {
        // Either callback may be left unset, and the event then does nothing. A clip can fire
        // before any panel has subscribed.
        if (showAnimCallback != null)
        {
            showAnimCallback();
        }
    }

    /// <summary>
    /// Animation event: the hide clip has finished.
    /// </summary>
    public void HideAnimCallback()
    {
        if (hideAnimCallback != null)
        {
            hideAnimCallback();
        }
    }
}
