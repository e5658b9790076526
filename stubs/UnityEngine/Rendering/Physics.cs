// Stand-in for UnityEngine.Physics and its types: there is nothing to hit.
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
        public Collider collider { get { return null; } }
        public Transform transform { get { return null; } }
        public Vector3 point { get { return Vector3.zero; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public abstract class Collider : Component { }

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
