using UnityEngine;

/// <summary>
/// Blurred picture of what a camera shows, used as the background behind popups.
/// SetBlurAndShot takes the picture into a numbered slot (the black panel shows slots by number).
/// </summary>
public class BlurEffect : MonoBehaviour
{
    [Range(0, 10)]
    public int blurIterations = 3;

    /// <summary>
    /// The slot the last picture was taken into, -1 before any.
    /// </summary>
    public int shotIndex { get; private set; }
    /// <summary>
    /// Time.time of the last picture.
    /// </summary>
    public float shotTime { get; private set; }

    private void Awake()
    {
        shotIndex = -1;
    }

    public void SetBlurAndShot(int indexToApply)
    {
        shotIndex = indexToApply;
        shotTime = Time.time;
    }
}
