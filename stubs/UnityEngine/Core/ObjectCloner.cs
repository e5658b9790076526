// Instantiate as Unity does it: the whole hierarchy is copied with every component and its serialized fields
// (public or [SerializeField], of a type Unity serializes); references into the copied hierarchy point at the copies,
// other references (prefabs, assets, scene objects) are kept; fields Unity does not serialize keep their initial values.
#pragma warning disable SYSLIB0050 // Unity's [Serializable] / [NonSerialized] still decide what is copied
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        sealed class RefEq : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var comp = original as Component;
            var srcGo = original as GameObject ?? (comp != null ? comp.m_GameObject : null);
            if (srcGo == null)
            {
                // An object that has no GameObject is copied member by member here, so every
                // field, serialized or not, is carried over and any reference-typed value is
                // shared with the original. Unity instead copies only the serialized data, with
                // nested serializable objects copied anew.
                var copy = original.ShallowCopy();
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(new RefEq());
            GameObject root;
            using (PlayerLoop.Batch())
            {
                root = CloneTree(srcGo, map);
                foreach (var kv in map)
                {
                    var src = kv.Key as Component;
                    if (src != null && !(src is Transform)) CopyFields(src, kv.Value, map);
                }
                root.m_Name = srcGo.m_Name + "(Clone)";
                var t = root.m_Transform;
                if (worldSpace || position.HasValue)
                {
                    t.m_LocalPosition = srcGo.m_Transform.position;
                    t.m_LocalRotation = srcGo.m_Transform.rotation;
                    t.m_LocalScale = srcGo.m_Transform.lossyScale;
                }
                if (parent != null) t.SetParent(parent, worldSpace || position.HasValue);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            }
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_Name, false, src.m_Transform is RectTransform);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Placeholder = src.m_Placeholder;
            go.m_Shipped = src.m_Shipped;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            var st = src.m_Transform;
            var t = go.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (t is RectTransform) CopyFields(st, t, map);
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in st.m_Children)
            {
                var cc = CloneTree(child.m_GameObject, map);
                cc.m_Transform.m_Parent = t;
                t.m_Children.Add(cc.m_Transform);
            }
            // registered (and so awoken at the batch's end) once fields are copied
            foreach (var c in go.m_Components) if (!(c is Transform)) PlayerLoop.ComponentAdded(c);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            var o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType) return v;
            if (v is Events.UnityEventBase) return Activator.CreateInstance(type, true); // runtime listeners are not copied
            var arr = v as Array;
            if (arr != null)
            {
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map, depth), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(CloneValue(e, map, depth));
                return list;
            }
            if (depth >= 10) return null; // Unity's serialization depth limit
            var obj = NewInstance(type);
            foreach (var f in SerializedFields(type)) f.SetValue(obj, CloneValue(f.GetValue(v), map, depth + 1));
            return obj;
        }

        internal static object NewInstance(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        // The fields Unity serializes, from the type up to (not including) the engine's Object.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out result)) return result;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (IsSerializableType(f.FieldType, 0)) list.Add(f);
                    }
                }
                result = list.ToArray();
                s_Fields[type] = result;
            }
            return result;
        }

        internal static bool IsSerializableType(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsByRef) return false;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return !t.IsAbstract;
            if (depth > 1) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || t.ContainsGenericParameters) return false;
            if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static bool IsElement(Type e)
        {
            if (e.IsArray || (e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>))) return false;
            return IsSerializableType(e, 1);
        }
    }
}
