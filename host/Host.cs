// The start: builds the root objects of a scene as the scene file would hold them, runs the player loop and carries
// out typed commands (see README.md). The game's own logic never lives here. Program.cs reads the commands from
// standard input; the tests call the same methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Dorvimex.GameServer;
using Dorvimex.PhotonClient;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    // The root objects of each scene, in the order the scene holds them (components on root objects). An entry is a
    // class (the game's, or the engine's by full name), then what the scene file sets on it, name=value: a list field
    // of the component holding one child object per named class (with that component, wired), in order, or the listed
    // values (a list of numbers or enum values); a field of a component type holding a child object of the named class
    // (in place of the blank one wired); or a field or property of the component, its object or its transform (a number,
    // True/False, x,y,z). The object wakes with them.
    public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        { "main", new[] { "ClientDataController", "ClientWebDataLoader", "FenleLin.AudioManager", "FenleLin.DisplayerHandler",
                          "OverlapUIManager", "ConnectionController", "NotificationManager", "BattleBridgeController",
                          "TutorialRuntimeManager", "NewBottomBar", "FenleLinManager", "UnityEngine.EventSystems.EventSystem" } },
        { "sample", new[] { "SampleManager" } },
        // The online test scene plays the battle it gets from the server on the battle controller wired in its inspector.
        { "horatest", new[] { "ClientDataController", "FenleLin.AudioManager", "FenleLin.DisplayerHandler", "OverlapUIManager",
                              "ConnectionController", "HoraTestGameController battleController=ClientConnectBattleController" } },
        // The offline test battle: the player (index 0, the battle panel's input) against the walking bot, with the
        // battle's display and sound managers and the event system the battle panel asks.
        { "horatest-local", new[] { "ClientDataController", "FenleLin.AudioManager", "FenleLin.DisplayerHandler", "OverlapUIManager",
                                    "UnityEngine.EventSystems.EventSystem", "HoraTestGameController_LOCAL inputTypes=LocalPlayer,WalkingBot" } },
        // The map editor's main camera looks straight down on the map (slots are picked by a ray cast down from the
        // mouse's point); its tab buttons open the five tabs by index, tab 0 (painting) at start; a new sundry is a plain
        // one or a wonder.
        { "mapeditor", new[] { "UnityEngine.Camera tag=MainCamera orthographic=True eulerAngles=90,0,0",
                               "MapEditor tabs=MapEditorTab_PaintSlot,MapEditorTab_ClearSlot,MapEditorTab_System,MapEditorTab_SlotSelect,MapEditorTab_SundrySetting" +
                               " MapEditorTab_SundrySetting.newSundryDropDown=Useless,Wonder" } },
    };

    // The game server of this run, in process, at the address the game is set to reach.
    public static StandInGameServer Server;

    static Assembly Game { get { return typeof(ConnectionController).Assembly; } }

    // Starts the player on a scene, as a new process would: the engine's objects and the network client of an
    // earlier start are gone; the game server keeps its accounts unless a new one is asked for.
    public static void Start(string scene, bool newServer = true)
    {
        string[] roots;
        if (!Scenes.TryGetValue(scene, out roots))
            throw new ArgumentException("unknown scene " + scene + "; scenes: " + string.Join(", ", Scenes.Keys));
        StandIn.Reset();
        DorvimexPhotonClient.Instance = null;
        if (newServer || Server == null)
        {
            if (Server != null) Server.Unplug();
            Server = StandInGameServer.PlugIn(Config.ServerAddress);
        }
        foreach (var entry in roots)
        {
            string[] words = entry.Split(' ');
            var type = FindType(words[0]);
            if (type == null) throw new ArgumentException("no class " + words[0]);
            var go = StandIn.CreatePlaceholder(type.Name);
            go.SetActive(words.Length == 1); // with values set by the scene, it wakes once they are set
            var root = StandIn.AddWired(go, type);
            foreach (var word in words.Skip(1)) SetSceneValue(root, word.Substring(0, word.IndexOf('=')), word.Substring(word.IndexOf('=') + 1));
            go.SetActive(true);
        }
        StandIn.RunFrame();
    }

    static void SetSceneValue(Component root, string name, string value)
    {
        int dot = name.IndexOf('.');
        if (dot > 0) // Type.dropdown=options: the options of a dropdown of a wired child
        {
            var type = FindType(name.Substring(0, dot));
            var part = root.GetComponentsInChildren<Component>(true).First(c => type.IsInstanceOfType(c));
            ((Dropdown)MemberValue(part, name.Substring(dot + 1))).AddOptions(value.Split(',').ToList());
            return;
        }
        var list = MemberValue(root, name) as System.Collections.IList;
        var itemType = list == null ? null : list.GetType().GetGenericArguments().FirstOrDefault();
        if (itemType != null && !typeof(Component).IsAssignableFrom(itemType))
        {
            foreach (var item in value.Split(',')) list.Add(Convert(item, itemType));
            return;
        }
        if (list != null)
        {
            foreach (var className in value.Split(','))
            {
                var child = StandIn.CreatePlaceholder(className);
                child.transform.SetParent(root.transform, false);
                list.Add(StandIn.AddWired(child, FindType(className)));
            }
            return;
        }
        var field = root.GetType().GetField(name);
        if (field != null && typeof(Component).IsAssignableFrom(field.FieldType) && FindType(value) != null)
        {
            var blank = field.GetValue(root) as Component;
            if (blank != null && blank.transform.parent == root.transform) UnityEngine.Object.Destroy(blank.gameObject);
            var child = StandIn.CreatePlaceholder(value);
            child.transform.SetParent(root.transform, false);
            field.SetValue(root, StandIn.AddWired(child, FindType(value)));
            return;
        }
        foreach (object target in new object[] { root, root.gameObject, root.transform })
        {
            var f = target.GetType().GetField(name);
            var p = target.GetType().GetProperty(name);
            Type t = f != null ? f.FieldType : p != null ? p.PropertyType : null;
            if (t == null) continue;
            if (f != null) f.SetValue(target, Convert(value, t)); else p.SetValue(target, Convert(value, t));
            return;
        }
        throw new ArgumentException(root.GetType().Name + " has no " + name);
    }

    // Ends the player as quitting does (OnApplicationQuit, which lets the network client go).
    public static void Quit()
    {
        StandIn.Quit();
    }

    // Carries out one command; returns what it prints (show), else an empty string.
    public static string Run(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "frames": Frames(int.Parse(rest)); return "";
            case "wait": Frames((int)Math.Ceiling(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) * 60 - 1e-6)); return "";
            case "click": Click(rest); return "";
            case "type": TypeText(rest); return "";
            case "mouse": Mouse(rest); return "";
            case "drag": Drag(rest); return "";
            case "show": return Show();
            case "quit": Quit(); return "";
            default: throw new ArgumentException("commands: frames N, wait S, click Type.Member [args], type Type.field text, mouse X Y, drag Type.member X Y, show, quit");
        }
    }

    // Frames of simulated time. The game's network thread runs on the wall clock: after each frame the host lets it
    // catch up (what is in flight arrives, as it would within a frame on a fast network), for two seconds at the most.
    static void Frames(int count)
    {
        for (int i = 0; i < count && !StandIn.HasQuit; i++)
        {
            StandIn.RunFrame();
            var watch = System.Diagnostics.Stopwatch.StartNew();
            do System.Threading.Thread.Sleep(1);
            while (NetworkBusy() && watch.ElapsedMilliseconds < 2000);
        }
    }

    static bool NetworkBusy()
    {
        if (ExitGames.Client.Photon.PhotonPeer.HasPendingTraffic) return true;
        var client = DorvimexPhotonClient.Instance;
        if (client == null) return false;
        switch (client.State)
        {
            case PhotonClientState.TryToConnect:
            case PhotonClientState.Connecting:
            case PhotonClientState.Connected:
            case PhotonClientState.VersionChecking:
            case PhotonClientState.VersionChecked:
                return true;
            case PhotonClientState.LoggedIn:
                lock (client.m_requestLock) return client.m_requests.Count > 0;
            default:
                return false;
        }
    }

    static Type FindType(string name)
    {
        return Game.GetType(name) ?? Game.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name) ?? typeof(Camera).Assembly.GetType(name);
    }

    // The active component of that class (the first one the scene holds).
    public static Component Find(string typeName)
    {
        var type = FindType(typeName);
        if (type == null) throw new ArgumentException("no class " + typeName);
        foreach (var go in StandIn.SceneObjects())
        {
            if (!go.activeInHierarchy) continue;
            var c = go.GetComponents<Component>().FirstOrDefault(x => type.IsInstanceOfType(x));
            if (c != null) return c;
        }
        throw new ArgumentException("no active " + typeName);
    }

    // click Type.Member [args]: the public method Member of the active Type, or the onClick of its button field Member.
    static void Click(string rest)
    {
        string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int dot = words[0].LastIndexOf('.');
        var target = Find(words[0].Substring(0, dot));
        string member = words[0].Substring(dot + 1);
        string[] callArgs = words.Skip(1).ToArray();
        var type = target.GetType();
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == member && m.GetParameters().Length == callArgs.Length);
        if (method != null)
        {
            var ps = method.GetParameters();
            var values = new object[ps.Length];
            // An argument of an engine object type names a field of the component (as a scene's button passes one).
            for (int i = 0; i < ps.Length; i++)
                values[i] = typeof(UnityEngine.Object).IsAssignableFrom(ps[i].ParameterType) ? MemberValue(target, callArgs[i]) : Convert(callArgs[i], ps[i].ParameterType);
            object result;
            try { result = method.Invoke(target, values); }
            catch (TargetInvocationException e) { throw e.InnerException; }
            if (result is System.Collections.IEnumerator) ((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)result);
            return;
        }
        object field = MemberValue(target, member);
        if (field is Button) { ((Button)field).onClick.Invoke(); return; }
        var onClick = field == null ? null : field.GetType().GetMethod("OnClick", Type.EmptyTypes);
        if (onClick == null) throw new ArgumentException(type.Name + " has no method or button " + member);
        onClick.Invoke(field, null);
    }

    // mouse X Y: a left click at that point of the screen (pixels from its bottom left; the screen is 1920 x 1080):
    // the button is down for a frame, then up for a frame.
    static void Mouse(string rest)
    {
        string[] xy = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        StandIn.SetMousePosition(new Vector3((float)Convert(xy[0], typeof(float)), (float)Convert(xy[1], typeof(float)), 0));
        StandIn.SetMouseButton(0, true);
        Frames(1);
        StandIn.SetMouseButton(0, false);
        Frames(1);
    }

    // drag Type.member X Y: the pointer is pressed on a thing of the active Type, moved with the button held to the
    // screen point X Y (as mouse), over ten frames, and let go there, as a finger drags a card onto the board. The
    // thing pressed gets the press and the release, as the event system hands them to what is under the pointer (the
    // first object up from it that takes a press). The screen's widgets have no layout here (they all stand at the
    // screen's middle), so the thing is named as click names a button: a field of Type, or else the text it shows.
    static void Drag(string rest)
    {
        string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 3) throw new ArgumentException("drag Type.member X Y");
        var to = new Vector3((float)Convert(words[words.Length - 2], typeof(float)), (float)Convert(words[words.Length - 1], typeof(float)), 0f);
        GameObject pressed = Pressable(string.Join(" ", words.Take(words.Length - 2)));
        Vector3 from = ScreenPoint(pressed.transform);
        from.z = 0f;
        var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = from };
        StandIn.SetMousePosition(from);
        StandIn.SetMouseButton(0, true);
        foreach (var handler in pressed.GetComponents<UnityEngine.EventSystems.IPointerDownHandler>()) handler.OnPointerDown(pointer);
        for (int i = 1; i <= 10; i++)
        {
            StandIn.SetMousePosition(Vector3.Lerp(from, to, i / 10f));
            Frames(1);
        }
        StandIn.SetMouseButton(0, false);
        pointer.position = to;
        foreach (var handler in pressed.GetComponents<UnityEngine.EventSystems.IPointerUpHandler>()) handler.OnPointerUp(pointer);
        Frames(1);
    }

    // The object that takes a press on Type.member: the member's object (a field of the active Type holding a
    // component or an object, or else the active text inside it that reads member), or the first one up from it.
    static GameObject Pressable(string what)
    {
        for (int dot = what.IndexOf('.'); dot > 0; dot = what.IndexOf('.', dot + 1))
        {
            if (FindType(what.Substring(0, dot)) == null) continue;
            var target = Find(what.Substring(0, dot));
            string member = what.Substring(dot + 1);
            object field = MemberValue(target, member);
            GameObject start = field is Component ? ((Component)field).gameObject : field as GameObject;
            if (start == null)
            {
                var text = target.GetComponentsInChildren<Text>().FirstOrDefault(t => t.text == member);
                if (text != null) start = text.gameObject;
            }
            for (var t = start == null ? null : start.transform; t != null; t = t.parent)
                if (t.GetComponents<UnityEngine.EventSystems.IPointerDownHandler>().Length > 0) return t.gameObject;
            throw new ArgumentException(what + ": nothing there takes a press");
        }
        throw new ArgumentException("no active class in " + what);
    }

    // Where a thing of the screen stands on it: seen through the camera of its canvas; one outside every canvas (the
    // game keeps some over the board) is on the scene's root canvas, as the scene file holds them.
    static Vector3 ScreenPoint(Transform t)
    {
        var canvas = t.GetComponentInParent<Canvas>()
            ?? StandIn.SceneObjects().Where(go => go.transform.parent == null && go.activeInHierarchy).SelectMany(go => go.GetComponents<Canvas>()).FirstOrDefault();
        var camera = canvas == null ? null : canvas.worldCamera;
        return camera == null ? t.position : camera.WorldToScreenPoint(t.position);
    }

    // type Type.field text: types text into that input field, or picks the option of that text in that dropdown.
    static void TypeText(string rest)
    {
        string[] words = rest.Split(new[] { ' ' }, 2);
        int dot = words[0].LastIndexOf('.');
        var target = Find(words[0].Substring(0, dot));
        object field = MemberValue(target, words[0].Substring(dot + 1));
        string text = words.Length > 1 ? words[1] : "";
        var dropdown = field as Dropdown;
        if (dropdown != null && dropdown.options.Any(o => o.text == text)) { dropdown.value = dropdown.options.FindIndex(o => o.text == text); return; }
        var input = field as InputField;
        if (input == null) throw new ArgumentException(words[0] + " is not an input field or a dropdown with the option " + text);
        input.text = text;
    }

    static object MemberValue(object target, string name)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, flags);
            if (f != null) return f.GetValue(target);
            var p = t.GetProperty(name, flags);
            if (p != null) return p.GetValue(target);
        }
        return null;
    }

    static object Convert(string text, Type type)
    {
        if (type == typeof(string)) return text;
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(Vector3))
        {
            var n = text.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(n[0], n[1], n[2]);
        }
        return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    // show: the active panels and popups, with their texts.
    static string Show()
    {
        var sb = new StringBuilder();
        foreach (var go in StandIn.SceneObjects())
        {
            if (!go.activeInHierarchy) continue;
            foreach (var ui in go.GetComponents<UIBase>())
            {
                if (ui.container != null && !ui.container.activeInHierarchy) continue;
                sb.AppendLine("[" + ui.GetType().Name + "]");
                foreach (var text in ui.GetComponentsInChildren<Text>())
                    if (!string.IsNullOrEmpty(text.text)) sb.AppendLine("  " + text.gameObject.name + ": " + text.text);
            }
            // A root behaviour that is no panel (SampleManager, MapEditor: tool scenes) shows the texts of its Text fields;
            // one outside the panels that the game keeps over the board (a character's life bar) shows them with the
            // screen point where it stands (a drag can end there).
            bool isRoot = go.transform.parent == null;
            if (!isRoot && go.GetComponentInParent<UIBase>() != null) continue;
            foreach (var mb in go.GetComponents<MonoBehaviour>().Where(x => !(x is UIBase)))
            {
                var texts = mb.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .Select(f => f.GetValue(mb) as Text).Where(t => t != null && !string.IsNullOrEmpty(t.text) && (isRoot || t.gameObject.activeInHierarchy)).ToList();
                if (texts.Count == 0) continue;
                if (isRoot) sb.AppendLine("[" + mb.GetType().Name + "]");
                else
                {
                    Vector3 at = ScreenPoint(go.transform);
                    sb.AppendLine("[" + mb.GetType().Name + "] at " + Math.Round(at.x) + "," + Math.Round(at.y));
                }
                foreach (var text in texts) sb.AppendLine("  " + text.gameObject.name + ": " + text.text);
            }
        }
        return sb.ToString();
    }
}
