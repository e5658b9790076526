// Stand-in for UnityEngine.Physics and its types: a ray hits the box colliders of active objects on the layers asked
// for (no physics step runs). Art is blank: only colliders that PlaceholderWiring declares for a prefab are there.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal float m_Distance;
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public static class Physics
    {
        // The nearest hit along the ray within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            foreach (var go in PlayerLoop.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var box in go.GetComponents<BoxCollider>())
                {
                    float d = box.Distance(ray);
                    if (d <= maxDistance && (hitInfo.m_Collider == null || d < hitInfo.m_Distance))
                        hitInfo = new RaycastHit { m_Collider = box, m_Distance = d };
                }
            }
            return hitInfo.m_Collider != null;
        }
    }

    public abstract class Collider : Component { }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        // How far along the ray it enters the box (the box's own axes, in its object's scale), or infinity.
        internal float Distance(Ray ray)
        {
            var lo = transform.InverseTransformPoint(ray.origin);
            var ld = transform.InverseTransformPoint(ray.origin + ray.direction) - lo;
            float[] o = { lo.x, lo.y, lo.z }, d = { ld.x, ld.y, ld.z };
            float[] c = { m_Center.x, m_Center.y, m_Center.z }, s = { m_Size.x, m_Size.y, m_Size.z };
            float near = 0f, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float min = c[i] - s[i] / 2f, max = c[i] + s[i] / 2f;
                if (d[i] == 0f)
                {
                    if (o[i] < min || o[i] > max) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far ? near : float.PositiveInfinity;
        }
    }

    public class Rigidbody : Component
    {
        // No physics step runs, so forces change nothing.
        public void AddForce(Vector3 force) { }
        public void AddTorque(Vector3 torque) { }
    }

    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // Unity's built-in layers, then each other name the code asks for gets the next free user layer (8-31),
        // as the project's settings would have named them.
        public static int NameToLayer(string layerName)
        {
            lock (s_Names)
            {
                int i = s_Names.IndexOf(layerName);
                if (i >= 0 && !string.IsNullOrEmpty(layerName)) return i;
                if (string.IsNullOrEmpty(layerName) || s_Names.Count >= 32) return -1;
                s_Names.Add(layerName);
                return s_Names.Count - 1;
            }
        }
    }
}
