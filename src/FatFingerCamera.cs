using FenleLin;
using UnityEngine;

/// <summary>
/// "Fat finger" mode of the battle camera: while a card is dragged over the board the camera zooms in
/// and follows the pointer, so a slot under a finger is easier to hit. ResetCamera puts it back.
/// </summary>
public class FatFingerCamera : MonoBehaviour
{
    /// <summary>
    /// Size (orthographic) or field of view of the zoomed camera, as a part of the normal one.
    /// </summary>
    [Range(0.2f, 1f)]
    public float zoomRatio = 0.6f;
    /// <summary>
    /// How fast the camera catches up with the pointer.
    /// </summary>
    public float followSpeed = 8f;

    /// <summary>
    /// The player has the mode on (option "zoom in").
    /// </summary>
    public bool isFatFingerEnable { get; private set; }
    /// <summary>
    /// The camera is zoomed in now.
    /// </summary>
    public bool isFatFingerWorking { get; private set; }

    /// <summary>
    /// The values saved at zoom-in, which ResetCamera puts back.
    /// </summary>
    private Camera cam;
    private Vector3 originPosition;
    private float originSize;
    private float originFieldOfView;
    private Vector3 originFocus;

    private bool hasBoundary = false;
    private float minX, maxX, minZ, maxZ;

    private void Awake()
    {
        cam = GetComponent<Camera>();
    }

    public void SetFatFingerMode()
    {
        // This does not zoom yet; CheckAndSetCameraFirstTime does.
        isFatFingerEnable = true;
    }

    public void UnSetFatFingerMode()
    {
        // The camera goes back to its origin before the mode is turned off.
        ResetCamera();
        isFatFingerEnable = false;
    }

    /// <summary>
    /// Zooms in when the mode is on and the camera is not zoomed yet.
    /// </summary>
    public void CheckAndSetCameraFirstTime()
    {
        // Returning when already zoomed keeps the saved origin from being overwritten by zoomed
        // values.
        if (!isFatFingerEnable || isFatFingerWorking || cam == null)
        {
            return;
        }

        originPosition = transform.position;
        // Both the size and the field of view are saved and restored, though only one of them is
        // changed.
        originSize = cam.orthographicSize;
        originFieldOfView = cam.fieldOfView;
        // The focus is the board point at the screen centre. If that ray misses the board, the
        // camera's own x and z on y = 0 are used.
        if (!GetGroundPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f), out originFocus))
        {
            originFocus = new Vector3(transform.position.x, 0f, transform.position.z);
        }

        if (cam.orthographic)
        {
            // For example, size 10 with zoomRatio 0.6 becomes 6.
            cam.orthographicSize = originSize * zoomRatio;
        }
        else
        {
            cam.fieldOfView = originFieldOfView * zoomRatio;
        }
        isFatFingerWorking = true;
    }

    public void ResetCamera()
    {
        if (!isFatFingerWorking)
        {
            return;
        }

        transform.position = originPosition;
        if (cam != null)
        {
            cam.orthographicSize = originSize;
            cam.fieldOfView = originFieldOfView;
        }
        isFatFingerWorking = false;
    }

    /// <summary>
    /// Keeps the zoomed camera over the board of this map.
    /// </summary>
    public void CalculateBoundary(FullMapData mapData)
    {
        // Cleared first, so a map with no slots leaves the pointer unclamped.
        hasBoundary = false;
        if (mapData == null || mapData.originListData == null || mapData.originListData.Count == 0)
        {
            return;
        }

        // Starting at the extreme values means the first slot sets both bounds.
        minX = float.MaxValue;
        maxX = float.MinValue;
        minZ = float.MaxValue;
        maxZ = float.MinValue;
        foreach (MapGridSlot slot in mapData.originListData)
        {
            Vector3 position = BattleDisplayUtilities.getPositionByGridSlot(slot.x, slot.y);
            minX = Mathf.Min(minX, position.x);
            maxX = Mathf.Max(maxX, position.x);
            minZ = Mathf.Min(minZ, position.z);
            maxZ = Mathf.Max(maxZ, position.z);
        }
        hasBoundary = true;
    }

    private void LateUpdate()
    {
        if (!isFatFingerWorking)
        {
            return;
        }

        Vector3 focus;
        if (!GetGroundPoint(Input.mousePosition, out focus))
        {
            // When the pointer is not over the board plane, the camera stays where it is.
            return;
        }
        if (hasBoundary)
        {
            focus.x = Mathf.Clamp(focus.x, minX, maxX);
            focus.z = Mathf.Clamp(focus.z, minZ, maxZ);
        }

        // move toward the pointer by the part of the view the zoom has cut off
        Vector3 offset = (focus - originFocus) * (1f - zoomRatio);
        // For example, a pointer 10 units right of originFocus with zoomRatio 0.6 moves the camera
        // 4 units. The height always stays at the origin.
        Vector3 target = originPosition + new Vector3(offset.x, 0f, offset.z);
        // The lerp fraction is clamped to 1 so a long frame cannot overshoot; at 60 fps it is
        // about 8 * 0.016 ≈ 0.13 per frame.
        transform.position = Vector3.Lerp(transform.position, target, Mathf.Clamp01(followSpeed * Time.deltaTime));
    }

    /// <summary>
    /// The point of the board plane (y = 0) under a screen point.
    /// </summary>
    private bool GetGroundPoint(Vector3 screenPoint, out Vector3 groundPoint)
    {
        groundPoint = Vector3.zero;
        if (cam == null)
        {
            return false;
        }

        Ray ray = cam.ScreenPointToRay(screenPoint);
        // A ray almost parallel to the plane never meets it; this also avoids dividing by a
        // near-zero y.
        if (Mathf.Abs(ray.direction.y) < 0.0001f)
        {
            return false;
        }

        // This solves origin.y + distance * direction.y = 0.
        float distance = -ray.origin.y / ray.direction.y;
        // The plane is behind the camera.
        if (distance < 0f)
        {
            return false;
        }
        groundPoint = ray.origin + ray.direction * distance;
        return true;
    }
}
