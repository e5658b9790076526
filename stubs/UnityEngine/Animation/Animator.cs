// Stand-in for UnityEngine.Animator, AnimatorStateInfo, the legacy Animation, AnimationState, AnimationClip and AnimationCurve.
// There are no controllers or clips: every clip is blank and zero-long. What a played state or trigger raises
// (animation events, state machine behaviours) is declared in PlaceholderClips.cs; the player loop runs each
// Animator once a frame after the coroutines (Unity's order), where pending triggers and plays end.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_Name;
        public int fullPathHash { get { return m_Name == 0 ? 0 : Animator.StringToHash("Base Layer." + m_NameText); } }
        public int shortNameHash { get { return m_Name; } }
        internal string m_NameText;
    }

    public class Animator : Behaviour
    {
        readonly List<KeyValuePair<bool, string>> m_Pending = new List<KeyValuePair<bool, string>>(); // (isTrigger, name)
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        internal readonly Dictionary<Type, StateMachineBehaviour> m_Behaviours = new Dictionary<Type, StateMachineBehaviour>();
        bool m_Entered;
        AnimatorStateInfo m_State;

        // A trigger is a parameter: setting it again before it is used changes nothing.
        public void SetTrigger(string name)
        {
            var trigger = new KeyValuePair<bool, string>(true, name);
            if (isActiveAndEnabled && !m_Pending.Contains(trigger)) m_Pending.Add(trigger);
        }
        public void ResetTrigger(string name) { m_Pending.RemoveAll(p => p.Key && p.Value == name); }
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (!isActiveAndEnabled) return;
            int dot = stateName.LastIndexOf('.');
            string shortName = dot >= 0 ? stateName.Substring(dot + 1) : stateName;
            m_State = new AnimatorStateInfo { m_Name = StringToHash(shortName), m_NameText = shortName };
            m_Pending.Add(new KeyValuePair<bool, string>(false, shortName));
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, -1, 0f); }

        // Evaluates the animator now: what is pending ends at once.
        public void Update(float deltaTime) { if (isActiveAndEnabled) Step(); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return m_State; }

        // CRC-32 of the name.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        // Unity resets an Animator to its default state when its object is disabled.
        internal override void OnDisableInternal()
        {
            m_Entered = false;
            m_Pending.Clear();
            m_State = default(AnimatorStateInfo);
        }

        internal void Step()
        {
            if (!m_Entered)
            {
                m_Entered = true;
                PlaceholderClips.Raise(this, null);
            }
            while (m_Pending.Count > 0 && isActiveAndEnabled)
            {
                var p = m_Pending[0];
                m_Pending.RemoveAt(0);
                PlaceholderClips.Raise(this, (p.Key ? "trigger:" : "state:") + p.Value);
            }
        }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; speed = 1f; }
        internal AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float speed { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    // Legacy animation: a played clip is zero-long, so it stops playing at this frame's animation step.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        readonly HashSet<string> m_Playing = new HashSet<string>();

        public void AddClip(AnimationClip clip, string newName) { m_States[newName] = new AnimationState(clip, newName); }

        public bool Play(string animation)
        {
            if (!isActiveAndEnabled) return false;
            if (!m_States.ContainsKey(animation))
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            m_Playing.Add(animation);
            return true;
        }

        public bool IsPlaying(string name) { return m_Playing.Contains(name); }

        public AnimationState this[string name] { get { AnimationState s; return m_States.TryGetValue(name, out s) ? s : null; } }

        internal override void OnDisableInternal() { m_Playing.Clear(); }

        internal void Step() { m_Playing.Clear(); }
    }

    public class AnimationClip : Object
    {
        public float length { get { return 0f; } }
    }

    // A blank curve: no keys, so it evaluates to 0 everywhere.
    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time) { return 0f; }
    }
}
