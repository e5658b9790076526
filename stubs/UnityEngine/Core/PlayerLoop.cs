// The stand-in's player loop: the scene's objects, the lifecycle calls, the frame phases and deferred destroys.
// Driven through StandIn (StandIn.cs); nothing here runs by itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        internal const int PhaseFixed = 1, PhaseCoroutines = 2, PhaseEndOfFrame = 3;
        /// <summary>
        /// Every frame is begun with this fixed step in this stub, whereas Unity's frame time
        /// follows the real time each frame takes.
        /// </summary>
        internal const float FrameTime = 1f / 60f;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Behaviour> s_Animated = new List<Behaviour>(); // Animators and Animations
        internal static readonly List<Camera> s_Cameras = new List<Camera>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static int s_BatchDepth;
        static readonly List<Component> s_BatchAdded = new List<Component>();

        internal static bool s_InFrame;
        internal static bool s_PastEndOfFrame;

        // ---- registry ----
        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var go in s_Objects.ToArray()) if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
        }

        internal static void MarkAsset(GameObject go)
        {
            go.m_IsAsset = true;
            foreach (var c in go.m_Transform.m_Children) MarkAsset(c.m_GameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.m_GameObject.m_IsAsset) return;
            var mb = c as MonoBehaviour;
            if (mb != null) s_Behaviours.Add(mb);
            if (c is Animator || c is Animation) s_Animated.Add((Behaviour)c);
            if (c is Camera) s_Cameras.Add((Camera)c);
            if (s_BatchDepth > 0) s_BatchAdded.Add(c);
            else Activate(c);
        }

        // Components added inside a batch (Instantiate, wiring) are awoken together once all are in place.
        internal static IDisposable Batch()
        {
            s_BatchDepth++;
            return new BatchEnd();
        }

        sealed class BatchEnd : IDisposable
        {
            public void Dispose()
            {
                if (--s_BatchDepth > 0) return;
                var added = s_BatchAdded.ToArray();
                s_BatchAdded.Clear();
                foreach (var c in added) Activate(c);
            }
        }

        // Awake (once the object is active), then OnEnable when enabled.
        static void Activate(Component c)
        {
            if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (!mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    Send(mb, "Awake");
                }
                if (mb.m_Enabled && !mb.m_EnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                {
                    mb.m_EnableCalled = true;
                    Send(mb, "OnEnable");
                }
                return;
            }
            var b = c as Behaviour;
            if (b != null && b.m_Enabled) b.OnEnableInternal();
        }

        static void Deactivate(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_EnableCalled)
                {
                    mb.m_EnableCalled = false;
                    Send(mb, "OnDisable");
                }
                return;
            }
            var b = c as Behaviour;
            if (b != null && b.m_Enabled) b.OnDisableInternal();
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_GameObject == null || !b.m_GameObject.activeInHierarchy) return;
            var mb = b as MonoBehaviour;
            if (mb != null)
            {
                if (b.m_Enabled) Activate(mb);
                else Deactivate(mb);
                return;
            }
            if (b.m_Enabled) b.OnEnableInternal();
            else b.OnDisableInternal();
        }

        // ---- activation of a subtree ----
        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
        {
            var list = new List<KeyValuePair<GameObject, bool>>();
            Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<KeyValuePair<GameObject, bool>> list)
        {
            list.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
            foreach (var c in go.m_Transform.m_Children) Collect(c.m_GameObject, list);
        }

        internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var kv in before)
            {
                var go = kv.Key;
                if (go.m_Destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now == kv.Value) continue;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    if (now) Activate(c);
                    else
                    {
                        Deactivate(c);
                        var mb = c as MonoBehaviour;
                        if (mb != null) Coroutine.StopAll(mb); // coroutines end when their object is deactivated
                    }
                }
            }
        }

        // ---- messages (Awake, Start, Update...) found by name, any access, most derived first ----
        static MethodInfo FindMessage(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_Messages.TryGetValue(type, out byName)) s_Messages[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (byName.TryGetValue(name, out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            byName[name] = m;
            return m;
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            var m = FindMessage(mb.GetType(), message);
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
                var routine = result as IEnumerator;
                if (routine != null && message == "Start") mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e, mb);
            }
        }

        // ---- frame ----
        internal static void RunFrame()
        {
            Time.BeginFrame(FrameTime);
            Input.BeginFrame();
            s_InFrame = true;
            s_PastEndOfFrame = false;
            try
            {
                // No FixedUpdate message is sent to behaviours anywhere in this stub; only the
                // fixed coroutine phase runs here. Unity, by contrast, calls FixedUpdate on
                // enabled scripts in its fixed-step phase.
                Coroutine.RunPhase(PhaseFixed);
                RunStarts();
                foreach (var mb in s_Behaviours.ToArray())
                    if (!mb.m_Destroyed && mb.m_Started && FindMessage(mb.GetType(), "Update") != null && mb.isActiveAndEnabled) Send(mb, "Update");
                Coroutine.RunPhase(PhaseCoroutines);
                foreach (var b in s_Animated.ToArray())
                {
                    if (b.m_Destroyed || !b.isActiveAndEnabled) continue;
                    var animator = b as Animator;
                    if (animator != null) animator.Step();
                    else ((Animation)b).Step();
                }
                foreach (var mb in s_Behaviours.ToArray())
                    if (!mb.m_Destroyed && mb.m_Started && FindMessage(mb.GetType(), "LateUpdate") != null && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
                RunDestroys();
                s_PastEndOfFrame = true;
                Coroutine.RunPhase(PhaseEndOfFrame);
                RunDestroys();
                Purge();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (var mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    any = true;
                    Send(mb, "Start");
                }
                if (!any) break;
            }
        }

        static void Purge()
        {
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(o => o.m_Destroyed);
            s_Animated.RemoveAll(o => o.m_Destroyed);
            s_Cameras.RemoveAll(o => o.m_Destroyed);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, t > 0f ? Time.s_Time + t : double.NegativeInfinity));
        }

        static void RunDestroys()
        {
            if (s_Destroys.Count == 0) return;
            var due = new List<Object>();
            for (int i = 0; i < s_Destroys.Count; i++)
            {
                if (s_Destroys[i].Value > Time.s_Time + 1e-9) continue;
                due.Add(s_Destroys[i].Key);
                s_Destroys.RemoveAt(i--);
            }
            foreach (var o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            var go = obj as GameObject;
            if (go != null)
            {
                var all = ActiveStates(go);
                foreach (var kv in all)
                    if (kv.Value) foreach (var c in kv.Key.m_Components.ToArray()) if (!c.m_Destroyed) Deactivate(c);
                foreach (var kv in all)
                    foreach (var c in kv.Key.m_Components.ToArray()) EndComponent(c);
                foreach (var kv in all) kv.Key.m_Destroyed = true;
                var t = go.m_Transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                if (comp.m_GameObject.activeInHierarchy) Deactivate(comp);
                EndComponent(comp);
                comp.m_GameObject.m_Components.Remove(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void EndComponent(Component c)
        {
            if (c.m_Destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutine.StopAll(mb);
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                Coroutine.StopAll(mb);
            }
            c.m_Destroyed = true;
        }

        // ---- quit and reset ----
        internal static void Quit()
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Send(mb, "OnApplicationQuit");
            DestroyAll();
        }

        internal static void DestroyAll()
        {
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
            s_Destroys.Clear();
            Purge();
        }

        internal static void Reset()
        {
            DestroyAll();
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Animated.Clear();
            s_Cameras.Clear();
            s_BatchAdded.Clear();
            s_BatchDepth = 0;
            Coroutine.Clear();
            Time.Reset();
            Input.Reset();
        }
    }
}
