// Placeholders stand for prefabs and scene objects the stand-in has not got (art and scenes are not written).
// A placeholder object gets the components it is asked for (GetComponent / GetComponent(Type) / GetComponentInChildren),
// and a behaviour added that way has its unset serialized references wired as its prefab would have had them:
//  - a GameObject field gets a blank child object named after the field;
//  - a Transform/RectTransform field gets such a child's transform;
//  - any other Component field gets such a child with that component added (and wired the same way; an abstract
//    Renderer field gets a MeshRenderer);
//    where the field's type is already being wired higher up the chain, it gets that instance (no endless recursion);
//  - an asset field (Sprite, Material, Texture...) gets a blank asset;
//  - as Unity deserializes, null strings become "", null arrays/lists empty ones, serializable classes new instances;
//  - where the behaviour has a GameObject field named "container" (the game's UI keeps what is seen under it), that
//    child is wired first and the other blank children go under it, as its prefab holds them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PlaceholderWiring
    {
        static readonly List<Component> s_Chain = new List<Component>();

        // Serialized lists whose prefab holds a fixed number of children that the code indexes by number:
        // CharCardInfoPanel's three pages, BattleCharInfoPanel's two attribute rows, CrownChestInMain's four chest icons.
        // Other lists stay empty.
        static readonly Dictionary<string, int> s_ListCounts = new Dictionary<string, int>
        {
            { "CharCardInfoPanel.panelList", 3 },
            { "BattleCharInfoPanel.attributePanels", 2 },
            { "CrownChestInMain.icons", 4 },
        };

        // What prefabs loaded from Resources carry besides the components asked for, by path (a path ending in '/' is a
        // folder: every prefab under it): the battle camera prefab is the main camera; every character prefab's
        // behaviour is a SpineBattleCharacter (the battle display casts its characters to it); the wonder prefab's
        // sundry behaviour is a WonderBehavior.
        static readonly Dictionary<string, string> s_PrefabTags = new Dictionary<string, string>
        {
            { "Prefab/Battle/BattleCamera", "MainCamera" },
        };
        static readonly Dictionary<string, string> s_PrefabComponents = new Dictionary<string, string>
        {
            { "Prefab/Character/", "SpineBattleCharacter" },
            { "Prefab/Sundry/WonderObject", "WonderBehavior" },
        };

        internal static void DressPrefab(GameObject go, string path)
        {
            foreach (var kv in s_PrefabTags)
                if (Covers(kv.Key, path)) go.tag = kv.Value;
            foreach (var kv in s_PrefabComponents)
            {
                if (!Covers(kv.Key, path)) continue;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var t = asm.GetType(kv.Value, false);
                    if (t != null && CanAdd(t)) { AddWired(go, t); break; }
                }
            }
        }

        static bool Covers(string key, string path)
        {
            return key.EndsWith("/") ? path.StartsWith(key, StringComparison.Ordinal) : key == path;
        }

        static bool CanAdd(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }

        internal static Component AddAsked(GameObject go, Type type)
        {
            if (go.m_Destroyed || !CanAdd(type)) return null;
            using (PlayerLoop.Batch())
            {
                var c = go.AddComponentInternal(type);
                if (c != null) Wire(c);
                return c;
            }
        }

        internal static Component AddWired(GameObject go, Type type)
        {
            using (PlayerLoop.Batch())
            {
                var c = go.AddComponentInternal(type);
                if (c != null) Wire(c);
                return c;
            }
        }

        internal static GameObject NewChild(GameObject parent, string name)
        {
            var child = new GameObject(name, parent.m_IsAsset, true);
            child.m_Placeholder = true;
            child.m_Transform.SetParent(parent.m_Transform, false);
            return child;
        }

        internal static void Wire(Component c)
        {
            var type = c.GetType();
            if (type.Assembly == typeof(Object).Assembly) // the engine's own components need nothing, but a canvas:
            {
                // the game's canvases are "Screen Space - Camera": a blank UI camera, 100 units before the canvas,
                // showing the screen's pixels at the canvas's scale.
                var canvas = c as Canvas;
                if (canvas != null && canvas.worldCamera == null)
                {
                    var cam = (Camera)NewChild(c.m_GameObject, "UICamera").AddComponentInternal(typeof(Camera));
                    cam.orthographic = true;
                    cam.orthographicSize = Screen.height / 2f;
                    cam.transform.localPosition = new Vector3(0f, 0f, -100f);
                    canvas.worldCamera = cam;
                }
                return;
            }
            foreach (var up in s_Chain) if (up.GetType() == type) return;
            s_Chain.Add(c);
            try
            {
                var owner = c.m_GameObject;
                var fields = new List<System.Reflection.FieldInfo>(ObjectCloner.SerializedFields(type));
                var container = fields.Find(x => x.Name == "container" && x.FieldType == typeof(GameObject));
                if (container != null)
                {
                    fields.Remove(container);
                    fields.Insert(0, container);
                }
                foreach (var f in fields)
                {
                    var ft = f.FieldType;
                    var cur = f.GetValue(c);
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if (!Object.IsNull((Object)cur)) continue;
                        var v = MakeFor(owner, f.Name, ft);
                        if (f == container && v != null) owner = (GameObject)v;
                        if (v != null) f.SetValue(c, v);
                    }
                    else if (cur == null)
                    {
                        var v = Blank(ft);
                        int count;
                        if (v is System.Collections.IList && s_ListCounts.TryGetValue(type.Name + "." + f.Name, out count))
                            for (int i = 0; i < count; i++)
                                ((System.Collections.IList)v).Add(MakeFor(owner, f.Name + i, ft.GetGenericArguments()[0]));
                        if (v != null) f.SetValue(c, v);
                    }
                }
            }
            finally
            {
                s_Chain.RemoveAt(s_Chain.Count - 1);
            }
        }

        static object MakeFor(GameObject owner, string name, Type ft)
        {
            // a field of the abstract Renderer type: the prefab's object is a mesh, with its MeshRenderer
            if (ft == typeof(Renderer)) ft = typeof(MeshRenderer);
            if (ft == typeof(GameObject)) return NewChild(owner, name);
            if (ft == typeof(Transform) || ft == typeof(RectTransform)) return NewChild(owner, name).m_Transform;
            if (typeof(Component).IsAssignableFrom(ft))
            {
                for (int i = s_Chain.Count - 1; i >= 0; i--)
                    if (s_Chain[i].GetType() == ft) return s_Chain[i];
                if (!CanAdd(ft)) return null;
                var child = NewChild(owner, name);
                var comp = child.AddComponentInternal(ft);
                if (comp != null) Wire(comp);
                return comp;
            }
            return Resources.BlankAsset(ft, name);
        }

        static object Blank(Type ft)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsValueType) return null;
            return ObjectCloner.NewInstance(ft);
        }
    }
}
