// The start: builds the root objects of a scene as the scene file would hold them, runs the player loop and reads
// typed commands, one a line, on standard input (see README.md). The game's own logic never lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    // The root objects of each scene, in the order the scene holds them (components on root objects).
    static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        { "main", new[] { "ClientDataController", "ClientWebDataLoader", "FenleLin.AudioManager", "FenleLin.DisplayerHandler", "OverlapUIManager",
                          "ConnectionController", "NotificationManager", "BattleBridgeController",
                          "TutorialRuntimeManager", "FenleLinManager" } },
        { "sample", new[] { "SampleManager" } },
        { "horatest", new[] { "ClientDataController", "OverlapUIManager", "ConnectionController", "HoraTestGameController" } },
        { "horatest-local", new[] { "ClientDataController", "OverlapUIManager", "HoraTestGameController_LOCAL" } },
        { "mapeditor", new[] { "MapEditor" } },
    };

    static Assembly Game { get { return typeof(ConnectionController).Assembly; } }

    static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "main";
        string[] roots;
        if (!Scenes.TryGetValue(scene, out roots))
        {
            Console.Error.WriteLine("unknown scene " + scene + "; scenes: " + string.Join(", ", Scenes.Keys));
            return 2;
        }
        Dorvimex.GameServer.StandInGameServer.PlugIn(Config.ServerAddress);
        foreach (var name in roots)
        {
            var type = FindType(name);
            if (type == null) { Console.Error.WriteLine("no class " + name); return 2; }
            StandIn.AddWired(StandIn.CreatePlaceholder(type.Name), type);
        }
        StandIn.RunFrame();

        string line;
        while (!StandIn.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                if (!Run(line)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
            }
        }
        StandIn.Quit();
        // The game's own network thread is a foreground thread, as on the device: end the process here.
        Environment.Exit(0);
        return 0;
    }

    static bool Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "frames": Frames(int.Parse(rest)); return true;
            case "wait": Frames((int)Math.Ceiling(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) * 60 - 1e-6)); return true;
            case "click": Click(rest); return true;
            case "type": TypeText(rest); return true;
            case "show": Show(); return true;
            case "quit": return false;
            default: Console.WriteLine("! commands: frames N, wait S, click Type.Member [args], type Type.field text, show, quit"); return true;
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
        return Game.GetType(name) ?? Game.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name);
    }

    static Component ActiveComponent(string typeName)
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
        var target = ActiveComponent(words[0].Substring(0, dot));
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
            var result = method.Invoke(target, values);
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
        var target = ActiveComponent(words[0].Substring(0, dot));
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
    static void Show()
    {
        foreach (var go in StandIn.SceneObjects())
        {
            if (!go.activeInHierarchy) continue;
            foreach (var ui in go.GetComponents<UIBase>())
            {
                if (ui.container != null && !ui.container.activeInHierarchy) continue;
                Console.WriteLine("[" + ui.GetType().Name + "]");
                foreach (var text in ui.GetComponentsInChildren<Text>())
                    if (!string.IsNullOrEmpty(text.text)) Console.WriteLine("  " + text.gameObject.name + ": " + text.text);
            }
        }
    }
}
