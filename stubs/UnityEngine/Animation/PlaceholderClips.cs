// The one place that declares what the stand-in's blank, zero-long clips raise.
// An Animator runs once a frame (after the coroutines): on its first run while active it enters its default state,
// then each pending trigger (SetTrigger) and played state (Play / CrossFade) ends at once, raising the steps
// of the rules below that match, in order:
//  - Event(method, arg): an animation event, delivered as Unity's SendMessage to the behaviours on the Animator's
//    object that have the method (any access); where none has it and the object is a placeholder child, to its
//    parent's and active siblings' behaviours (the prefab's receiver sits beside the Animator the placeholder wiring made);
//  - Enter/Exit(type name): OnStateEnter/OnStateExit of that StateMachineBehaviour (found by name in the loaded
//    assemblies, one instance per Animator, as the controller asset gives each Animator its own);
//  - Activate(on): the clip sets active the object of the Animator's prefab (its outermost placeholder) that carries
//    that component, or of that name.
// Nothing else is raised, and no game result is decided here. Legacy Animation clips raise nothing: a played
// clip simply stops playing at the next animation step (Animation.IsPlaying turns false).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlaceholderClips
    {
        // on: a component type name the Animator's object must carry, or its name (a placeholder is named after the
        // field it was wired for) (null: any); when: null = default state,
        // "trigger:Name" or "state:Name".
        static readonly Rule[] Rules =
        {
            // Effects from DisplayerHandler: the effect clip fires OnTrigger(0), then the end state's ObjectEffectFinishBehavior.
            new Rule("ObjectEffectWithTrigger", null, Event("OnTrigger", 0), Enter("ObjectEffectFinishBehavior")),
            // BattleInputPanel1.Anim_ShowPanel / Anim_HidePanel: the panel's clips end with AnimCallBack's events.
            new Rule(null, "trigger:Show", Event("ShowAnimCallback")),
            new Rule(null, "trigger:Hide", Event("HideAnimCallback")),
            // BattleCharacter.Attack: the attack clip's events, received by CharacterAnimEventReciever.
            new Rule(null, "trigger:AtkGen", Event("AttackTrigger"), Event("AttackFinish")),
            // BattleResultPopup's result animation, and the winner's row in it (BattleResultPlayerInfo).
            new Rule(null, "trigger:BeforeScrollTextAnimation", Event("ShowAllPlayerInfo"), Event("ScrollTextAnimation")),
            new Rule(null, "trigger:ShowWinner", Event("OnShowWinnerAnimationStart"), Event("AfterShowWinnerAnimation1")),
            new Rule(null, "trigger:ShowResultStep1", Event("Animation1Over")),
            new Rule(null, "trigger:Draw", Event("Animation1Over")),
            new Rule(null, "trigger:ShowResultStep2", Event("Animation2Over")),
            // BattleCard1's fade-out state.
            new Rule("BattleCard1", "trigger:FadeOut", Enter("BattleCard1_FadeOutBehavior"), Exit("BattleCard1_FadeOutBehavior")),
            // GetRewardPanel's chest: its jump in (GetReward_MapAndChest; it shows the chest that GetReward_Chest.Finish hid),
            // the shake that opens it (GetReward_Chest_Anim), a reward's card fading in (GetReward_SingleFinalPanel), its
            // texts and its piece bar.
            new Rule(null, "trigger:StartJump", Activate("GetReward_Chest"), Event("FinishMoving")),
            new Rule(null, "trigger:StartShake", Event("AnimCallBack_ShakeFinish")),
            new Rule(null, "trigger:FadeIn", Event("FadeInFinish")),
            new Rule("AmountText", "trigger:Start", Event("AnimFinishCallBack")),
            new Rule("fadeInText", "trigger:Start", Event("AnimFinishCallBack")),
            new Rule("GetReward_SingleFinal_Progress", "trigger:Start", Event("FadeInFinish")),
            // CardLevelUpPanel: the card shows up (CardLevelUpPanel_CardImage: its piece bar slides in, then is used),
            // shines (its level goes up) and pops; each attribute row ticks up (SingleAttributeInLevelUpPanel).
            new Rule(null, "trigger:ShowUp", Event("StartMove"), Event("ShowUpFinishCallBack")),
            new Rule(null, "trigger:StartShine", Event("AddLevel"), Event("ShineFinish")),
            new Rule(null, "trigger:FirstShow", Event("StartTick")),
            new Rule(null, "trigger:SecondShow", Event("FinishAnim")),
            // ArenaLevelUpInfoPanel's map slides to the next arena, then its unlocks show.
            new Rule(null, "trigger:MoveToNextArena", Event("PlayBloomSound"), Event("ShowArenaInfoPartAfterMoving")),
        };

        // A placeholder object that gets one of these components gets an Animator too: its prefab animates it.
        static readonly string[] Animated = { "ObjectEffectWithTrigger" };

        // ---- machinery ----
        sealed class Rule
        {
            public readonly string On, When;
            public readonly Step[] Steps;
            public Rule(string on, string when, params Step[] steps) { On = on; When = when; Steps = steps; }
        }

        sealed class Step
        {
            public int Kind; // 0 event, 1 enter, 2 exit, 3 activate
            public string Name;
            public object[] Args;
        }

        static Step Event(string method, params object[] args) { return new Step { Kind = 0, Name = method, Args = args }; }
        static Step Enter(string behaviour) { return new Step { Kind = 1, Name = behaviour }; }
        static Step Exit(string behaviour) { return new Step { Kind = 2, Name = behaviour }; }
        static Step Activate(string on) { return new Step { Kind = 3, Name = on }; }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        static bool Carries(GameObject go, string typeName)
        {
            foreach (var c in go.m_Components)
                for (var t = c.m_Destroyed ? null : c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == typeName || t.FullName == typeName) return true;
            return false;
        }

        internal static void OnComponentAdded(GameObject go, Component c)
        {
            foreach (var name in Animated)
                if (Carries(go, name) && go.GetComponentNoAdd(typeof(Animator)) == null)
                {
                    go.AddComponentInternal(typeof(Animator));
                    return;
                }
        }

        internal static void Raise(Animator animator, string when)
        {
            foreach (var rule in Rules)
            {
                if (rule.When != when || (rule.On != null && !Carries(animator.m_GameObject, rule.On) && animator.m_GameObject.name != rule.On)) continue;
                foreach (var step in rule.Steps)
                {
                    if (animator.m_Destroyed || !animator.isActiveAndEnabled) return;
                    try
                    {
                        if (step.Kind == 0) SendEvent(animator.m_GameObject, step.Name, step.Args);
                        else if (step.Kind == 3) Activate(animator.m_GameObject.m_Transform, step.Name);
                        else RaiseState(animator, step.Name, step.Kind == 1);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, animator);
                    }
                }
            }
        }

        static void Activate(Transform at, string on)
        {
            while (at.m_Parent != null && at.m_Parent.m_GameObject.m_Placeholder) at = at.m_Parent;
            foreach (var t in at.m_GameObject.GetComponentsInChildren<Transform>(true))
                if (Carries(t.m_GameObject, on) || t.m_GameObject.name == on) t.m_GameObject.SetActive(true);
        }

        static void RaiseState(Animator animator, string typeName, bool enter)
        {
            var type = FindType(typeName);
            if (type == null) return;
            StateMachineBehaviour smb;
            if (!animator.m_Behaviours.TryGetValue(type, out smb))
            {
                smb = (StateMachineBehaviour)Activator.CreateInstance(type, true);
                animator.m_Behaviours[type] = smb;
            }
            var info = animator.GetCurrentAnimatorStateInfo(0);
            if (enter) smb.OnStateEnter(animator, info, 0);
            else smb.OnStateExit(animator, info, 0);
        }

        static Type FindType(string name)
        {
            Type found;
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out found)) return found;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var t in types)
                        if (t != null && t.Name == name && typeof(StateMachineBehaviour).IsAssignableFrom(t) && !t.IsAbstract) { found = t; break; }
                    if (found != null) break;
                }
                s_Types[name] = found;
            }
            return found;
        }

        static void SendEvent(GameObject go, string method, object[] args)
        {
            if (Deliver(go, method, args)) return;
            var parent = go.m_Transform.m_Parent;
            if (!go.m_Placeholder || parent == null) return;
            bool any = Deliver(parent.m_GameObject, method, args);
            foreach (var sibling in parent.m_Children.ToArray())
                if (sibling != go.m_Transform && sibling.m_GameObject.activeInHierarchy) any |= Deliver(sibling.m_GameObject, method, args);
        }

        // SendMessage: calls the method on every behaviour of the object that has it; true if one had.
        static bool Deliver(GameObject go, string method, object[] args)
        {
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                var m = FindMethod(mb.GetType(), method, args.Length);
                if (m == null) continue;
                any = true;
                m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
            }
            return any;
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 || n == argCount) return m;
                }
            return null;
        }
    }
}
