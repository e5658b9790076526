// Placeholders stand for prefabs and scene objects the stand-in has not got (art and scenes are not written).
// A placeholder object gets the components it is asked for (GetComponent / GetComponent(Type) / GetComponentInChildren),
// and a behaviour added that way has its unset serialized references wired as its prefab would have had them:
//  - a GameObject field gets a blank child object named after the field (or the child of that name that the prefab's
//    .prefab file ships, see PrefabFile);
//  - a Transform/RectTransform field gets such a child's transform;
//  - any other Component field gets such a child with that component added (and wired the same way), of the plain
//    kind declared in s_PlainKinds where the field's type is abstract, or, where s_OnObjectOf declares it, that
//    component on the object of another field;
//    where the field's type is already being wired higher up the chain, it gets that instance (no endless recursion);
//  - an asset field (Sprite, Material, Texture...) gets a blank asset;
//  - as Unity deserializes, null strings become "", null arrays/lists empty ones (or the children declared below),
//    serializable classes new instances;
//  - where the behaviour has a GameObject field named "container" (the game's UI keeps what is seen under it), that
//    child is wired first and the other blank children go under it, as its prefab holds them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PlaceholderWiring
    {
        static readonly List<Component> s_Chain = new List<Component>();

        // Serialized lists and arrays whose prefab holds a fixed number of children that the code indexes by number:
        // CharCardInfoPanel's three pages, BattleCharInfoPanel's two attribute rows, CrownChestInMain's four chest icons,
        // the attribute rows of CardInfoPanel (the mana cost and BaseCard's six parameters) and of CharCardInfoPanel
        // (the character's six parameters, its active skill's cool down and six, its passive skill's six), the level
        // buttons of WonderInAllPanel and WonderInfoPanel (BATTLE_MAX_WONDER_LEVEL). Other lists stay empty.
        static readonly Dictionary<string, int> s_ListCounts = new Dictionary<string, int>
        {
            { "CharCardInfoPanel.panelList", 3 },
            { "BattleCharInfoPanel.attributePanels", 2 },
            { "CrownChestInMain.icons", 4 },
            { "CardInfoPanel.singleAttrList", 7 },
            { "CharCardInfoPanel.listCharacterSinglePanel", 6 },
            { "CharCardInfoPanel.listActiveSinglePanel", 7 },
            { "CharCardInfoPanel.listPassiveSinglePanel", 6 },
            { "WonderInAllPanel.levelBtnImageList", 3 },
            { "WonderInfoPanel.levelBtnImageList", 3 },
            // The quest panel's daily free gifts (GameDefinitions.MAX_DAILY_REWARD): DailyFreePanel's slots, DailyFreeButton's images.
            { "DailyFreePanel.giftSlots", 3 },
            { "DailyFreeButton.slotImage", 3 },
            { "DailyFreeButton.itemImage", 3 },
        };

        // Component fields that sit on the object of another field (a path of fields; empty: the behaviour's own object)
        // of the same behaviour in its prefab, where the code sets one and reads the other; a component of that type
        // already there is the one: NewPlayerDataBarPanel's scrolling numbers are on the texts it reads them back from;
        // NewCardDeckPanel's deck title is the one its name editor renames; BattleInputPanel1's Animator is the panel's
        // own (a panel's Animator sits on its root, UIBase.Animator) and so plays while the panel is not shown, with
        // the AnimCallBack that receives its clips' events beside it.
        static readonly Dictionary<string, string> s_OnObjectOf = new Dictionary<string, string>
        {
            { "NewPlayerDataBarPanel.moneyScroll", "moneyText" },
            { "NewPlayerDataBarPanel.diamondScroll", "diamondText" },
            { "NewCardDeckPanel.DeckNameText", "nameEditor.deckTitle" },
            { "BattleInputPanel1.anim", "" },
            { "BattleInputPanel1.animCallBack", "" },
        };

        // Serialized lists whose prefab holds children of given classes that the code finds by the child's name
        // ("name:Class"): MainQuestPanel's right-hand panels, named after the mission types.
        static readonly Dictionary<string, string[]> s_ListItems = new Dictionary<string, string[]>
        {
            { "MainQuestPanel.questRightList", new[] { "MissionChest:MissionChestPanel", "DailyFree:DailyFreePanel", "DailyNormal:DailyNormalPanel" } },
        };

        // What prefabs loaded from Resources carry besides the components asked for, by path (a path ending in '/' is a
        // folder: every prefab under it): the battle camera prefab is the main camera; every character prefab's
        // behaviour is a SpineBattleCharacter (the battle display casts its characters to it); the wonder prefab's
        // sundry behaviour is a WonderBehavior; the quest buttons (the quest panel asks them for QuestButtonBase) hold theirs;
        // a map slot's art holds a box collider (the map editor picks slots by a ray).
        static readonly Dictionary<string, string> s_PrefabTags = new Dictionary<string, string>
        {
            { "Prefab/Battle/BattleCamera", "MainCamera" },
        };
        static readonly Dictionary<string, string> s_PrefabComponents = new Dictionary<string, string>
        {
            { "Prefab/Character/", "SpineBattleCharacter" },
            { "Prefab/Sundry/WonderObject", "WonderBehavior" },
            { "Prefab/Quest/MissionChest", "MissionChestButton" },
            { "Prefab/Quest/DailyFree", "DailyFreeButton" },
            { "Prefab/Quest/DailyNormal", "DailyNormalButton" },
            { "Prefab/Quest/DailyNormalWait", "DailyNormalWaitButton" },
            { "Prefab/MapSlot/", "UnityEngine.BoxCollider" },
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
                        string other;
                        var v = s_OnObjectOf.TryGetValue(type.Name + "." + f.Name, out other)
                            ? AddTo(FieldPath(c, other).m_GameObject, ft)
                            : MakeFor(owner, f.Name, ft);
                        if (f == container && v != null) owner = (GameObject)v;
                        if (v != null) f.SetValue(c, v);
                    }
                    else if (cur == null || (cur is System.Collections.ICollection && ((System.Collections.ICollection)cur).Count == 0
                                             && s_ListItems.ContainsKey(type.Name + "." + f.Name)))
                    {
                        var v = cur ?? Blank(ft);
                        int count;
                        string[] items;
                        var elem = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
                        var made = new List<object>();
                        if (v is System.Collections.IList && s_ListCounts.TryGetValue(type.Name + "." + f.Name, out count))
                            for (int i = 0; i < count; i++)
                                made.Add(MakeFor(owner, f.Name + i, elem));
                        if (v is System.Collections.IList && s_ListItems.TryGetValue(type.Name + "." + f.Name, out items))
                            foreach (var item in items)
                            {
                                string[] nameAndClass = item.Split(':');
                                made.Add(MakeFor(owner, nameAndClass[0], Array.Find(elem.Assembly.GetTypes(), t => t.Name == nameAndClass[1])));
                            }
                        if (ft.IsArray && made.Count > 0) v = Array.CreateInstance(elem, made.Count);
                        for (int i = 0; i < made.Count; i++)
                            if (ft.IsArray) ((Array)v).SetValue(made[i], i); else ((System.Collections.IList)v).Add(made[i]);
                        if (v != null) f.SetValue(c, v);
                    }
                }
            }
            finally
            {
                s_Chain.RemoveAt(s_Chain.Count - 1);
            }
        }

        // A field of an abstract engine type gets the plain kind its prefab would hold: a Renderer a MeshRenderer.
        static readonly Dictionary<Type, Type> s_PlainKinds = new Dictionary<Type, Type>
        {
            { typeof(Renderer), typeof(MeshRenderer) },
        };

        static object MakeFor(GameObject owner, string name, Type ft)
        {
            if (ft == typeof(GameObject)) return Child(owner, name);
            if (ft == typeof(Transform) || ft == typeof(RectTransform)) return Child(owner, name).m_Transform;
            if (s_PlainKinds.ContainsKey(ft)) ft = s_PlainKinds[ft];
            if (typeof(Component).IsAssignableFrom(ft))
            {
                for (int i = s_Chain.Count - 1; i >= 0; i--)
                    if (s_Chain[i].GetType() == ft) return s_Chain[i];
                if (!CanAdd(ft)) return null;
                return AddTo(Child(owner, name), ft);
            }
            return Resources.BlankAsset(ft, name);
        }

        // The child of that name that the prefab's file ships (see PrefabFile), else a blank one.
        static GameObject Child(GameObject owner, string name)
        {
            var shipped = owner.m_Transform.m_Children.Find(t => t.m_GameObject.m_Shipped && t.m_GameObject.m_Name == name);
            return shipped != null ? shipped.m_GameObject : NewChild(owner, name);
        }

        static Component FieldPath(object o, string path)
        {
            foreach (var name in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
                o = o.GetType().GetField(name).GetValue(o);
            return (Component)o;
        }

        static Component AddTo(GameObject go, Type ft)
        {
            var comp = go.GetComponentNoAdd(ft);
            if (comp != null) return comp;
            comp = go.AddComponentInternal(ft);
            if (comp != null) Wire(comp);
            return comp;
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
