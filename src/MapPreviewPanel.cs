/*
 * Drives a preview camera that renders into a texture shown on the panel, and adjusts its
 * position, angle and zoom from button clicks. Its settings are read into a CameraData for saving,
 * and written back from one when a map loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapPreviewPanel : MonoBehaviour
{
    [SerializeField]
    private List<Button> cameraPositionButtons;
    [SerializeField]
    private List<Button> cameraHeightButtons;
    [SerializeField]
    private Button previewMapButton;


    [SerializeField]
    private Camera previewCamera;
    [SerializeField]
    private GameObject mapPreview;

    private RenderTexture previewCameraRenderTexture;

    public float posScale;
    public float angScale;

    public void InitPreviewCamera()
    {
        // Creates a 1920×1080 target with a 16-bit depth buffer. The preview camera renders into
        // it, and the panel's RawImage displays it.
        previewCameraRenderTexture = new RenderTexture(1920, 1080, 16);
        previewCamera.targetTexture = previewCameraRenderTexture;
        mapPreview.GetComponent<RawImage>().texture = previewCameraRenderTexture;
    }

    /// <summary>
    /// Applies a saved camera state. GetCameraData reads back the same fields, so a save followed
    /// by a load restores the view.
    /// </summary>
    public void SetPreviewCamera(CameraData cameraData)
    {
        previewCamera.transform.position = cameraData.GetCameraPosition();
        previewCamera.transform.eulerAngles = cameraData.GetCameraAngle();
        previewCamera.orthographic = cameraData.orthographic;
        previewCamera.orthographicSize = cameraData.orthogonalSize;
        previewCamera.fieldOfView = cameraData.fieldOfView;
    }

    public CameraData GetCameraData()
    {
        return new CameraData(previewCamera.transform.position, previewCamera.transform.eulerAngles)
        {
            orthographic = previewCamera.orthographic,
            orthogonalSize = previewCamera.orthographicSize,
            fieldOfView = previewCamera.fieldOfView,
        };
    }

    //-------------------------------camera controller area-------------------------------//
    public void OnClick_ModifyCameraPositionX(int sign)
    {
        // The panel's axis is turned by the camera's rotation, so a step moves posScale × sign
        // along that axis in the camera's frame.
        previewCamera.transform.position += posScale * sign * (previewCamera.transform.rotation * transform.right);
    }
    public void OnClick_ModifyCameraPositionY(int sign)
    {
        previewCamera.transform.position += posScale * sign * (previewCamera.transform.rotation * transform.up);
    }
    public void OnClick_ModifyCameraPositionZ(int sign)
    {
        // An orthographic camera's view does not change when it moves forward, so here each click
        // changes orthographicSize by 1 instead.
        if (!previewCamera.orthographic)
        {
            previewCamera.transform.position += posScale * sign * (previewCamera.transform.rotation * transform.forward);
        }
        else
        {
            previewCamera.orthographicSize += sign;
        }
    }
    /// <summary>
    /// Changes pitch (the x angle) by angScale × sign degrees. The next method does the same for
    /// yaw (the y angle).
    /// </summary>
    public void OnClick_ModifyCameraAngleX(int sign)
    {
        previewCamera.transform.eulerAngles += (angScale * sign) * Vector3.right;
    }
    public void OnClick_ModifyCameraAngleY(int sign)
    {
        previewCamera.transform.eulerAngles += (angScale * sign )* Vector3.up;
    }
}
