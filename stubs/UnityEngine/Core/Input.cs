// Stand-in for UnityEngine.Input: there is no device. The mouse stays at zero, no key or touch is down,
// unless the host drives them through StandIn.SetMousePosition / SetMouseButton / PressKey (applied at the next frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Keypad1 = 257,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3], s_Wanted = new bool[3];
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysPressed = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
        /// <summary>
        /// Every axis name reads as 0 here, unlike Unity, which throws an ArgumentException for an
        /// axis name that is not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_Held[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_Down[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_Up[button]; }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        internal static void SetMouseButton(int button, bool down) { s_Wanted[button] = down; }
        internal static void PressKey(KeyCode key) { s_KeysPressed.Add(key); }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                s_Down[i] = s_Wanted[i] && !s_Held[i];
                s_Up[i] = !s_Wanted[i] && s_Held[i];
                s_Held[i] = s_Wanted[i];
            }
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_KeysPressed);
            s_KeysPressed.Clear();
        }

        internal static void Reset()
        {
            for (int i = 0; i < 3; i++) s_Held[i] = s_Down[i] = s_Up[i] = s_Wanted[i] = false;
            s_KeysDown.Clear();
            s_KeysPressed.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
