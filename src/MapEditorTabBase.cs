using UnityEngine;

public class MapEditorTabBase : MonoBehaviour
{
    protected bool isInit = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    protected virtual void init()
    {

    }

    public virtual void OnTabClose()
    {

    }
    /// <summary>
    /// init runs only on the first open; later opens skip it because isInit stays true.
    /// </summary>
    public virtual void OnTabOpen()
    {
        if (isInit == false)
        {
            init();
            isInit = true;
        }

    }


    public virtual void OnClick_MapGridSlot(MapSlotBehavior slot, bool shouldExecuteFunction = true)
    {

    }
}
