// Stand-in for UnityEngine.Camera: no picture is drawn; the projections are plain maths.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    public class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_Depth;
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] RenderTexture m_TargetTexture;

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
        /// <summary>
        /// The near plane is fixed at 0.3 and private here, while in Unity nearClipPlane is a
        /// public, settable property whose default is 0.3.
        /// </summary>
        float nearClipPlane { get { return 0.3f; } }
        int pixelWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
        int pixelHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }
        /// <summary>
        /// In Unity, aspect is public and settable; here it is private and always follows the pixel
        /// size.
        /// </summary>
        float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (var c in PlayerLoop.s_Cameras)
                    if (!c.m_Destroyed && c.isActiveAndEnabled && c.m_GameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public void CopyFrom(Camera other)
        {
            m_Orthographic = other.m_Orthographic;
            m_OrthographicSize = other.m_OrthographicSize;
            m_FieldOfView = other.m_FieldOfView;
            m_Depth = other.m_Depth;
            m_CullingMask = other.m_CullingMask;
            m_ClearFlags = other.m_ClearFlags;
            m_BackgroundColor = other.m_BackgroundColor;
            m_TargetTexture = other.m_TargetTexture;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z)
        {
            return m_Orthographic ? m_OrthographicSize : z * Mathf.Sin(m_FieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            float h = HalfHeight(local.z);
            if (h == 0f) return new Vector3(pixelWidth / 2f, pixelHeight / 2f, local.z);
            float w = h * aspect;
            return new Vector3((local.x / w + 1f) * pixelWidth / 2f, (local.y / h + 1f) * pixelHeight / 2f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            float w = h * aspect;
            var local = new Vector3((position.x * 2f / pixelWidth - 1f) * w, (position.y * 2f / pixelHeight - 1f) * h, position.z);
            return transform.TransformPoint(local);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (m_Orthographic)
                return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            // The perspective ray starts at the camera's position here, while Unity starts it on
            // the near clip plane; the direction is the same.
            var origin = transform.position;
            return new Ray(origin, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - origin);
        }
    }

    public class Canvas : Behaviour
    {
        [SerializeField] Camera m_WorldCamera;
        [SerializeField] bool m_OverrideSorting;
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";

        public Camera worldCamera { get { return m_WorldCamera; } set { m_WorldCamera = value; } }
        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

        // Nothing is laid out or drawn.
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }

    // Drawing aids of the editor: nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
