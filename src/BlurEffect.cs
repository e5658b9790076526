using UnityEngine;

/// <summary>
/// Blurred picture of what a camera shows, used as the background behind popups.
/// SetBlurAndShot takes the picture into a numbered slot (the black panel shows slots by number).
/// </summary>
public class BlurEffect : MonoBehaviour
{
    /// <summary>
    /// The picture is the camera's image, which this build does not draw: nothing is kept.
    /// </summary>
    public void SetBlurAndShot(int indexToApply)
    {
    }
}
