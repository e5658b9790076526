// The stand-in's own API, for the host, the tests and the stand-in server (not part of Unity).
//
// Frame driver (one frame = 1/60 s, scaled by Time.timeScale; phases in order: Time advances, input applies,
// WaitForFixedUpdate resumes, pending Starts, Update, coroutines resume (null / WaitForSeconds / nested / async),
// Animators and Animations run their blank clips (PlaceholderClips), LateUpdate, destroys,
// WaitForEndOfFrame resumes, destroys again):
//   StandIn.RunFrame()               one frame
//   StandIn.RunFrames(int n)         n frames
//   StandIn.Quit()                   OnApplicationQuit on every behaviour of an active object, then the scene ends (HasQuit = true)
//   StandIn.Reset()                  destroys every object, clears time, coroutines, input, Resources caches and SDK records
// Scene building (a scene's root objects as the scene file would hold them):
//   StandIn.CreatePlaceholder(string name)          a root object standing for one the stand-in has not got
//   StandIn.AddWired(GameObject go, Type type)
//                                                   adds a component with its serialized references wired (PlaceholderWiring)
// Scene objects (every live object of the scene, active or not, roots and children): StandIn.SceneObjects()
// Settings: StandIn.ResourcesRoot (default Application.dataPath + "/Resources"), StandIn.PlayerPrefsPath
// (default <program folder>/PlayerPrefs.txt).
// Input (no device otherwise): StandIn.SetMousePosition(Vector3) at once; SetMouseButton(int, bool) and PressKey(KeyCode)
// from the next frame on (a change of button is "down"/"up" for one frame, a key press is "down" for one frame).
using System;

namespace UnityEngine
{
    public static class StandIn
    {
        public static bool HasQuit { get; private set; }

        public static void RunFrame() { PlayerLoop.RunFrame(); }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) PlayerLoop.RunFrame(); }

        public static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            PlayerLoop.Quit();
        }

        public static void Reset()
        {
            PlayerLoop.Reset();
            Resources.ClearCache();
            PlayerPrefs.Reload();
            EventSystems.EventSystem.current = null;
            SA.Android.App.AN_NotificationManager.Clear();
            NativeShare.Shared.Clear();
            HasQuit = false;
        }

        public static GameObject CreatePlaceholder(string name)
        {
            var go = new GameObject(name, false, true);
            go.m_Placeholder = true;
            return go;
        }

        public static GameObject[] SceneObjects() { return new System.Collections.Generic.List<GameObject>(PlayerLoop.SceneObjects()).ToArray(); }

        public static Component AddWired(GameObject go, Type type) { return PlaceholderWiring.AddWired(go, type); }

        public static string ResourcesRoot
        {
            get { return Resources.s_Root ?? Application.dataPath + "/Resources"; }
            set { Resources.s_Root = value; Resources.ClearCache(); }
        }

        public static string PlayerPrefsPath
        {
            get { return PlayerPrefs.s_Path; }
            set { PlayerPrefs.s_Path = value; PlayerPrefs.Reload(); }
        }

        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
        public static void SetMouseButton(int button, bool down) { Input.SetMouseButton(button, down); }
        public static void PressKey(KeyCode key) { Input.PressKey(key); }
    }
}
