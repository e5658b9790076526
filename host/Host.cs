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
    // The root objects of each scene, in the order the scene holds them (components on root objects).
    public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        { "main", new[] { "ClientDataController", "ClientWebDataLoader", "FenleLin.AudioManager", "FenleLin.DisplayerHandler",
                          "OverlapUIManager", "ConnectionController", "NotificationManager", "BattleBridgeController",
                          "TutorialRuntimeManager", "NewBottomBar", "FenleLinManager", "UnityEngine.EventSystems.EventSystem" } },
        { "sample", new[] { "SampleManager" } },
        { "horatest", new[] { "ClientDataController", "OverlapUIManager", "ConnectionController", "HoraTestGameController" } },
        { "horatest-local", new[] { "ClientDataController", "OverlapUIManager", "HoraTestGameController_LOCAL" } },
        { "mapeditor", new[] { "MapEditor" } },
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
        foreach (var name in roots)
        {
            var type = FindType(name);
            if (type == null) throw new ArgumentException("no class " + name);
            StandIn.AddWired(StandIn.CreatePlaceholder(type.Name), type);
        }
        StandIn.RunFrame();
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
            case "show": return Show();
            case "quit": Quit(); return "";
            default: throw new ArgumentException("commands: frames N, wait S, click Type.Member [args], type Type.field text, show, quit");
        }
    }

    // Frames of simulated time; the game's network thread runs on the wall clock, so each frame lets it have a turn.
    static void Frames(int count)
    {
        for (int i = 0; i < count && !StandIn.HasQuit; i++)
        {
            StandIn.RunFrame();
            System.Threading.Thread.Sleep(2);
        }
    }

    static Type FindType(string name)
    {
        return Game.GetType(name) ?? typeof(GameObject).Assembly.GetType(name) ?? Game.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name);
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
            for (int i = 0; i < ps.Length; i++) values[i] = Convert(callArgs[i], ps[i].ParameterType);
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

    // type Type.field text: types text into that input field.
    static void TypeText(string rest)
    {
        string[] words = rest.Split(new[] { ' ' }, 2);
        int dot = words[0].LastIndexOf('.');
        var target = Find(words[0].Substring(0, dot));
        var input = MemberValue(target, words[0].Substring(dot + 1)) as InputField;
        if (input == null) throw new ArgumentException(words[0] + " is not an input field");
        input.text = words.Length > 1 ? words[1] : "";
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
        }
        return sb.ToString();
    }
}
