/*
 * Animates cameras toward a new view. One coroutine eases the orthographic size of up to three
 * cameras toward a target, and a parallel one slides a single camera sideways so a given point
 * lies on its view axis. InitCameras must run first to fill the two lists. StartCameraAnimation
 * then starts both coroutines together, and GetAnimationTime reports the longer duration. Each
 * animation samples its curve by elapsed time and snaps to the exact target at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraManipulation : MonoBehaviour
{
    public AnimationCurve zoomInCurve;
    public AnimationCurve moveCurve;

    public float zoomInMax = 1;
    public float zoomInTime;

    public float moveMax = 1;
    public float moveTime;

    /// <summary>
    /// 0 : original camera, 1 : temp camera, 2 : map slot camera
    /// </summary>
    private List<Camera> zoomIn_targetCameras = new List<Camera>();
    private List<Camera> move_targetCameras = new List<Camera>();

    /// <summary>
    /// Reads TempCam and MapSlotCam at call time, so those cameras must already exist; each call
    /// appends to the lists, which are never cleared here.
    /// </summary>
    public void InitCameras(Camera camera)
    {
        zoomIn_targetCameras.Add(camera);
        zoomIn_targetCameras.Add(GetComponent<OutlineDrawing>().TempCam);
        zoomIn_targetCameras.Add(GetComponent<MapSlotCamera>().MapSlotCam);

        move_targetCameras.Add(camera);
    }

    public void StartCameraAnimation(float targetZoomIn, Vector3 centerPos)
    {
        StartCoroutine(C_ZoomInAnim(targetZoomIn));
        StartCoroutine(C_MoveAnim(centerPos));
    }

    private IEnumerator C_ZoomInAnim(float targetZoomIn)
    {
        List<float> initialOrtho = new List<float>();
        for (int i = 0; i < zoomIn_targetCameras.Count; i++)
        {
            initialOrtho.Add(zoomIn_targetCameras[i].orthographicSize);
        }
        float temp = 0f;
        while (temp <= zoomInTime)
        {
            for (int i = 0; i < zoomIn_targetCameras.Count; i++)
            {
                // With curve value c, size = start + c × (target − start) / zoomInMax; start 10,
                // target 5, c 0.5 and zoomInMax 1 give 7.5.
                zoomIn_targetCameras[i].orthographicSize = initialOrtho[i] + zoomInCurve.Evaluate(temp / zoomInTime) * ((targetZoomIn - initialOrtho[i]) / zoomInMax);
            }
            temp += Time.deltaTime;
            yield return null;
        }
        for (int i = 0; i < zoomIn_targetCameras.Count; i++)
        {
            zoomIn_targetCameras[i].orthographicSize = targetZoomIn;
        }
        yield return null;
    }

    private IEnumerator C_MoveAnim(Vector3 centerPos)
    {
        List<Vector3> initialPos = new List<Vector3>();
        for (int i = 0; i < move_targetCameras.Count; i++)
        {
            initialPos.Add(move_targetCameras[i].transform.position);
        }

        List<Vector3> target = new List<Vector3>();
        for (int i = 0; i < move_targetCameras.Count; i++)
        {
            // Projecting onto the plane normal to forward drops the depth component, so the camera
            // moves only across its view and ends with centerPos straight ahead.
            target.Add(move_targetCameras[i].transform.position
                + Vector3.ProjectOnPlane(centerPos - move_targetCameras[i].transform.position, move_targetCameras[i].transform.forward));
        }
            
        float temp = 0f;
        while (temp <= moveTime)
        {
            for (int i = 0; i < move_targetCameras.Count; i++)
            {
                move_targetCameras[i].transform.position = initialPos[i] + moveCurve.Evaluate(temp / moveTime) * ((target[i] - initialPos[i]) / moveMax);
            }
            temp += Time.deltaTime;
            yield return null;
        }
        for (int i = 0; i < move_targetCameras.Count; i++)
        {
            move_targetCameras[i].transform.position = target[i];
        }

        yield return null;
    }

    public float GetAnimationTime()
    {
        return Mathf.Max(zoomInTime, moveTime);
    }
}
