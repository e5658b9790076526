using System;
using System.Collections.Generic;

/// <summary>
/// Takes the blurred pictures of several cameras at once (each BlurEffect into its slot),
/// then calls back so the popup that shows them can open.
/// </summary>
public class ScreenShotManager
{
    private static ScreenShotManager mInstance = null;

    /// <summary>
    /// Created on first use and kept for the rest of the run. The protected constructor keeps other
    /// code from making more instances.
    /// </summary>
    public static ScreenShotManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ScreenShotManager();
            }
            return mInstance;
        }
    }

    protected ScreenShotManager()
    {
    }

    /// <param name="blurEffects">the cameras to take</param>
    /// <param name="slotIndexes">the slot of each camera's picture, in the same order</param>
    public void TakeScreenShot(List<BlurEffect> blurEffects, List<int> slotIndexes, Action onFinish)
    {
        // slotIndexes needs at least as many entries as blurEffects, paired by position; extra
        // slots are ignored.
        for (int i = 0; i < blurEffects.Count; i++)
        {
            blurEffects[i].SetBlurAndShot(slotIndexes[i]);
        }

        // Runs as soon as the last SetBlurAndShot call returns.
        onFinish();
    }
}
