// Stand-in for UnityEngine.Resources, TextAsset, AssetBundle and WWW.
// Resources.Load reads the file under the Resources root (StandIn.ResourcesRoot, default <program folder>/Assets/Resources,
// where the game project copies src/Assets/Resources): a file of any extension is a TextAsset. Art is not written,
// so any other asset asked for is a blank placeholder of the asked type, named after the path's last part:
// for GameObject or a Component type a placeholder prefab (see PlaceholderWiring), the same one for every load of a path,
// dressed from its .prefab file where the data ships one (see PrefabFile).
// A TextAsset with no file is a blank (empty) one, like any other missing asset.
// Asset bundles: a bundle is a folder; its files are its assets. URLs over http(s) fail as with no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset() { m_Bytes = new byte[0]; }
        internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; m_Name = name; }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }

        public string text
        {
            get
            {
                var s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        internal static string s_Root;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        static string Root { get { return StandIn.ResourcesRoot; } }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var file = FindFile(path);
            string last = path.Substring(path.LastIndexOf('/') + 1);
            return Asset(path, file, last, systemTypeInstance);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var result = new List<T>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var f in files)
                {
                    if (Ignored(f)) continue;
                    string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                    rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                    var a = Asset(rel, f, Path.GetFileNameWithoutExtension(f), typeof(T)) as T;
                    if (a != null) result.Add(a);
                }
            }
            else
            {
                var a = Load(path, typeof(T)) as T;
                if (a != null && FindFile(path) != null) result.Add(a);
            }
            return result.ToArray();
        }

        static bool Ignored(string file)
        {
            string ext = Path.GetExtension(file);
            return ext == ".meta" || ext == ".cs";
        }

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (last.Length == 0 || !Directory.Exists(dir)) return null;
            string loose = null;
            foreach (var f in Directory.GetFiles(dir))
            {
                if (Ignored(f)) continue;
                string n = Path.GetFileNameWithoutExtension(f);
                if (n == last) return f;
                if (loose == null && string.Equals(n, last, StringComparison.OrdinalIgnoreCase)) loose = f;
            }
            return loose;
        }

        static Object Asset(string path, string file, string name, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || (type == typeof(Object) && file == null))
            {
                var prefab = Cached("prefab|" + path, () => PrefabPlaceholder(name, path, file)) as GameObject;
                if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
                return prefab.GetComponent(type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
                return Cached("text|" + path, () => new TextAsset(file == null ? new byte[0] : File.ReadAllBytes(file), name));
            if (!typeof(Object).IsAssignableFrom(type)) return null;
            return Cached(type.FullName + "|" + path, () => BlankAsset(type, name));
        }

        static Object Cached(string key, Func<Object> make)
        {
            Object o;
            if (s_Cache.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
            o = make();
            s_Cache[key] = o;
            return o;
        }

        static GameObject PrefabPlaceholder(string name, string path, string file)
        {
            var go = new GameObject(name, true, true);
            go.m_Placeholder = true;
            PlaceholderWiring.DressPrefab(go, path);
            if (file != null && Path.GetExtension(file) == ".prefab") PrefabFile.Apply(go, file);
            return go;
        }

        // A blank asset of the type (Sprite, Texture, Material, AnimationClip...), or null where none can be made.
        internal static Object BlankAsset(Type type, string name)
        {
            if (type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            Object o;
            if (type == typeof(Material)) o = new Material((Shader)null);
            else o = ObjectCloner.NewInstance(type) as Object;
            if (o != null) o.m_Name = name;
            return o;
        }

        internal static void ClearCache() { s_Cache.Clear(); }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundleManifest : Object
    {
        // A blank manifest lists no dependencies.
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }

    public class AssetBundle : Object
    {
        string m_Dir;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { m_Dir = path, m_Name = Path.GetFileName(path.TrimEnd('/', '\\')) };
        }

        string[] Files()
        {
            var files = Directory.GetFiles(m_Dir, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }

        static Object AssetFor(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            // Each call reads the file into a new TextAsset here, while Unity gives back the same
            // loaded object for repeated loads of one asset from a bundle.
            if (type == typeof(TextAsset) || type == typeof(Object)) return new TextAsset(File.ReadAllBytes(file), name);
            return Resources.BlankAsset(type, name);
        }

        public Object LoadAsset(string name, Type type)
        {
            if (m_Destroyed) return null;
            foreach (var f in Files())
            {
                string rel = Path.GetRelativePath(m_Dir, f).Replace('\\', '/');
                if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(rel, name, StringComparison.OrdinalIgnoreCase))
                    return AssetFor(f, type);
            }
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            // The request is already done here, while Unity's asynchronous load finishes on a
            // later frame.
            return new AssetBundleRequest { asset = LoadAsset(name, type), isDone = true };
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            var list = new List<T>();
            if (m_Destroyed) return list.ToArray();
            foreach (var f in Files())
            {
                var a = AssetFor(f, typeof(T)) as T;
                if (a != null) list.Add(a);
            }
            return list.ToArray();
        }

        public string[] GetAllAssetNames()
        {
            var list = new List<string>();
            // Names are paths within the bundle folder here, while Unity lists each asset's
            // lowercased project path, starting with assets/.
            foreach (var f in Files()) list.Add(Path.GetRelativePath(m_Dir, f).Replace('\\', '/').ToLowerInvariant());
            return list.ToArray();
        }

        /// <summary>
        /// The argument is ignored and loaded assets stay alive, whereas Unity with true also
        /// destroys every object loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }

    // Reads local files only; http(s) fails as Unity reports it with no network.
    public class WWW : CustomYieldInstruction
    {
        AssetBundle m_Bundle;

        public WWW(string url)
        {
            this.url = url;
            error = WebLoad.Check(url);
        }

        public string url { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Always false, because the result is ready when the object is built, whereas Unity's WWW
        /// downloads over later frames.
        /// </summary>
        public override bool keepWaiting { get { return false; } }

        public AssetBundle assetBundle
        {
            get
            {
                if (error != null) return null;
                return m_Bundle ?? (m_Bundle = AssetBundle.LoadFromFile(WebLoad.LocalPath(url)));
            }
        }
    }

    internal static class WebLoad
    {
        internal static string LocalPath(string url)
        {
            return url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
        }

        // The error Unity would report, or null.
        internal static string Check(string url)
        {
            if (url == null) return "URL is null";
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                return "Cannot connect to destination host";
            string p = LocalPath(url);
            return File.Exists(p) || Directory.Exists(p) ? null : "Cannot open file " + p;
        }
    }
}
