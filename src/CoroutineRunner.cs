using UnityEngine;

/// <summary>
/// A behaviour that runs coroutines for objects that are not behaviours themselves
/// (CoroutineRunner.Instance.StartCoroutine(...)). It is made on first use.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    private static CoroutineRunner mInstance = null;

    public static CoroutineRunner Instance
    {
        get
        {
            if (mInstance == null)
            {
                // AddComponent runs Awake at once, which sets mInstance, so the getter returns the
                // new runner.
                new GameObject(typeof(CoroutineRunner).Name).AddComponent<CoroutineRunner>();
            }
            return mInstance;
        }
    }

    private void Awake()
    {
        mInstance = this;
    }

    private void OnDestroy()
    {
        // Only the current instance clears the field, so destroying another runner keeps the live
        // one.
        if (mInstance == this)
        {
            mInstance = null;
        }
    }
}
