/*
 * Base for god buff markers. It stores an order index and the number of gods present, and offers
 * per-frame helpers. GodOrder cycles sorting order so that overlapping gods take turns on top,
 * GodSpin moves the god along a looping path, and GodSpinLayer switches sorting layers by phase.
 * SetOrder and SetGodNum must be called first.
 */
using UnityEngine;

public class PossessGodBase : PossessBehaviorBase
{
    public Transform godPos;
    public MeshRenderer godSpineMeshRenderer;
    public SpriteRenderer countSprite;

    protected int order;
    protected int godNum;

    protected float radiusX = 4f, radiusY = 3f, speed = 1.5f, moveUp = 3f;

    public void SetOrder(int order)
    {
        this.order = order;
    }

    public void SetGodNum(int godNum)
    {
        this.godNum = godNum;
    }

    /// <summary>
    /// With 3 gods at second 7, the god with order 1 gets (7+1)%3 = 2, and the value shifts by one
    /// each whole second. With one god or none, nothing changes.
    /// </summary>
    protected void GodOrder()
    {
        if (godNum > 1)
        {
            int time = (int)Time.fixedTime;
            godSpineMeshRenderer.sortingOrder = (time + order) % godNum;
            countSprite.sortingOrder = (time + order) % godNum;
        }
    }

    protected void GodSpin()
    {
        float _time = Time.fixedTime - order * 20 * Mathf.Deg2Rad;
        godPos.localPosition = radiusX * Vector3.right * Mathf.Cos(3 * speed * _time) + radiusY * Vector3.up * Mathf.Sin(speed * _time) + moveUp * Vector3.up;
    }

    protected void GodSpinLayer()
    {
        float _time = Time.fixedTime - order * 20 * Mathf.Deg2Rad;
        _time = (_time * Mathf.Rad2Deg * speed) % 360;
        if (_time >= 0 && _time < 60 ||
            _time >= 120 && _time < 180 ||
            _time >= 240 && _time < 300)
        {
            countSprite.sortingLayerName = SortingLayerNames.NPC.ToString();
            godSpineMeshRenderer.sortingLayerName = SortingLayerNames.NPC.ToString();
        }
        else
        {
            countSprite.sortingLayerName = SortingLayerNames.GodBuff.ToString();
            godSpineMeshRenderer.sortingLayerName = SortingLayerNames.GodBuff.ToString();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
