/*
 * Plays a pooled particle effect where the first touch begins. It converts the touch's screen
 * point into the overlay canvas's local space and hands the effect back to the pool with a delay
 * of 2.
 */
using UnityEngine;

public class ClickEffectManager : MonoBehaviour
{
    public ObjectPool clickEffectObjectPool;

    void Awake()
    {
        // Overwrites any pool assigned in the Inspector with the ObjectPool on this same object.
        clickEffectObjectPool = GetComponent<ObjectPool>();
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            // Only touch index 0 is examined, so extra simultaneous fingers spawn no effect.
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                Vector2 localPosition;

                // touch 화면 좌표를 Local 좌표로 변환

                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    OverlapUIManager.Instance.myCanvas.transform as RectTransform,
                    touch.position, 
                    OverlapUIManager.Instance.myCanvas.worldCamera,
                    out localPosition);

                // effect 위치를 조정하여 사용
                GameObject effect = clickEffectObjectPool.GetObject();
                // x and y come from the touch, while z is always fixed at -10.
                effect.transform.localPosition = new Vector3(localPosition.x, localPosition.y, -10);

                effect.GetComponent<ParticleSystem>().Play();
                clickEffectObjectPool.DestroyObject(effect, 2);
            }
        }
    }
}
