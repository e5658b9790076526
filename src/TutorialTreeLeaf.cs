/*
 * Scene-side tutorial leaf that gives its serialized data to the tree builder and runs that data's
 * start and finish actions in list order. If checkFinishInUpdate is set, SyncUpdate periodically
 * asks the runtime manager to recheck.
 */
using UnityEngine;

public class TutorialTreeLeaf : MonoBehaviour, ITutorialDataCreator
{
    [SerializeField]
    public TutorialDataLeaf dataLeaf = new TutorialDataLeaf();

    public bool checkFinishInUpdate = false;
    private float time = 0f;
    private const float UPDATE_INTERVAL = 0.5f;

    public TutorialDataNode CreateDataNode()
    {
        // Returns the serialized instance itself, so the built tree shares it with this component.
        return dataLeaf;
    }

    public void Run_StartActions()
    {
        Debug.Log("Leaf " + dataLeaf.prefabName);
        foreach (var action in dataLeaf.startActions)
        {
            action.ExecuteAction();
        }
    }

    public void SyncUpdate(float deltaTime)
    {
        if (checkFinishInUpdate)
        {
            time += Time.deltaTime;

            // The check is strictly greater-than. With 0.2 s frames, time reaches 0.6 on the third
            // call, then the recheck fires and the timer resets.
            if (time > UPDATE_INTERVAL)
            {
                time = 0f;

                TutorialRuntimeManager.instance.RecheckTutorial();
            }
        }
    }

    public void Run_FinishActions()
    {
        Debug.Log("Leaf " + dataLeaf.prefabName);
        foreach (var action in dataLeaf.finishActions)
        {
            action.ExecuteAction();
        }
    }
}
