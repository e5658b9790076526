/*
 * Jitters a RectTransform's anchored position at a limited rate for a set duration, then returns
 * it to the origin. Either StartCameraShake overload stops any running shake and resets the
 * position before starting a new one. changeRect serves only as scratch storage for the offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraShake : MonoBehaviour
{
    public float shakeTime = 1f;
    public float shakeLevel = 300f;
    public float shakeFps = 45;

    private float frameTime;
    private RectTransform self;
    private Rect changeRect;
    private float shakeDelta = 0.005f;
    
    void Awake()
    {
        self = GetComponent<RectTransform>();
        changeRect = new Rect(0f, 0f, 1f, 1f);
        // Starting above 1/45 s means the first frame of the first shake already picks an offset
        // at the default rate.
        frameTime = 0.033f;
        shakeDelta = 0.005f;
    }

    public void StartCameraShake()
    {
        StopAllCoroutines();
        changeRect.xMin = 0F;
        changeRect.yMin = 0F;
        self.anchoredPosition = new Vector2(changeRect.xMin, changeRect.yMin);

        StartCoroutine(C_CameraShake(shakeTime, shakeLevel, shakeFps));
    }

    public void StartCameraShake(float shakeTime, float shakeLevel, float shakeFps)
    {
        StopAllCoroutines();
        changeRect.xMin = 0F;
        changeRect.yMin = 0F;
        self.anchoredPosition = new Vector2(changeRect.xMin, changeRect.yMin);

        StartCoroutine(C_CameraShake(shakeTime, shakeLevel, shakeFps));
    }

    private IEnumerator C_CameraShake(float shakeTime, float shakeLevel, float shakeFps)
    {
        while (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;

            frameTime += Time.deltaTime;

            if (frameTime > (1.0 / shakeFps))
            {
                frameTime = 0;

                // Offset = shakeDelta × (−1 + shakeLevel × r) with r in [−1, 1]; the defaults give
                // roughly −1.505 to 1.495.
                changeRect.xMin = shakeDelta * (-1f + shakeLevel * Random.Range(-1f, 1f));
                changeRect.yMin = shakeDelta * (-1f + shakeLevel * Random.Range(-1f, 1f));
                self.anchoredPosition = new Vector2(changeRect.xMin, changeRect.yMin);
            }
            yield return null;
        }
        changeRect.xMin = 0F;
        changeRect.yMin = 0F;
        self.anchoredPosition = new Vector2(changeRect.xMin, changeRect.yMin);
    }
}
