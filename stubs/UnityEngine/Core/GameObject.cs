// Stand-in for UnityEngine.GameObject: components, activation, lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        // A placeholder prefab asset (from Resources) and its children: never in the scene, never awoken.
        internal bool m_IsAsset;
        // Made by the stand-in for a prefab or scene object it has not got: components asked for are added (see PlaceholderWiring).
        internal bool m_Placeholder;
        // Shipped by a .prefab file (PrefabFile): the child a field of its name is wired to.
        internal bool m_Shipped;
        int m_Layer;

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag has not
        /// been defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool asset, bool rect)
        {
            m_Name = name;
            m_IsAsset = asset;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) PlayerLoop.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }

        public int layer
        {
            get { return m_Layer; }
            set
            {
                if (value < 0 || value > 31) { Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); return; }
                m_Layer = value;
            }
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset || !m_ActiveSelf) return false;
                var p = m_Transform.m_Parent;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            var before = PlayerLoop.ActiveStates(this);
            m_ActiveSelf = value;
            PlayerLoop.ApplyActivation(before);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            using (PlayerLoop.Batch()) return AddComponentInternal(componentType);
        }

        internal Component AddComponentInternal(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            if (type == typeof(RectTransform)) return ToRectTransform();
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + type.FullName);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponentNoAdd(req.m_Type0) == null) AddComponentInternal(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            PlayerLoop.ComponentAdded(c);
            if (m_Placeholder) PlaceholderClips.OnComponentAdded(this, c);
            return c;
        }

        internal RectTransform ToRectTransform()
        {
            var rt = m_Transform as RectTransform;
            if (rt != null) return rt;
            rt = new RectTransform();
            rt.m_GameObject = this;
            m_Transform.MoveStateTo(rt);
            m_Transform.m_Destroyed = true;
            m_Transform = rt;
            m_Components[0] = rt;
            return rt;
        }

        internal Component GetComponentNoAdd(Type type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            var c = GetComponentNoAdd(type);
            // On a placeholder object a missing component is added and returned (see
            // PlaceholderWiring), unlike Unity, which returns null when the object has no such
            // component.
            if (c == null && m_Placeholder) c = PlaceholderWiring.AddAsked(this, type);
            return c;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = FindInChildren(typeof(T), includeInactive);
            if (found == null && m_Placeholder && (includeInactive || activeInHierarchy || m_IsAsset))
                found = PlaceholderWiring.AddAsked(this, typeof(T));
            return (T)(object)found;
        }

        internal Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !m_IsAsset) return null;
            var c = GetComponentNoAdd(type);
            if (c != null) return c;
            foreach (var child in m_Transform.m_Children)
            {
                var go = child.m_GameObject;
                if (!includeInactive && !go.m_ActiveSelf) continue;
                c = go.FindInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !m_ActiveSelf) return;
            foreach (var c in m_Components)
                if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
            foreach (var child in m_Transform.m_Children) child.m_GameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy && !t.m_GameObject.m_IsAsset) continue;
                var c = t.m_GameObject.GetComponentNoAdd(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // Finds an active object by name, or by a path "a/b/c" from a root object.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in PlayerLoop.SceneObjects())
            {
                if (!go.activeInHierarchy || go.m_Name != parts[parts.Length - 1]) continue;
                var t = go.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = t != null && t.m_GameObject.m_Name == parts[i];
                }
                if (ok && (!name.StartsWith("/") || t.m_Parent == null)) return go;
            }
            return null;
        }
    }
}
