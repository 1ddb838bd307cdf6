// Stand-in of UnityEngine.Resources and PlayerPrefs (Unity engine): registered assets, text files beside the program, blank placeholders; prefs in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly string[] exts = { "xml", "txt", "json", "bytes", "csv" };
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        static Object Fit(Object o, Type type) =>
            o == null ? null : type.IsInstanceOfType(o) ? o : o is GameObject g && (typeof(Component).IsAssignableFrom(type) || type.IsInterface) ? g.GetComponent(type) : null;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (Engine.resources.TryGetValue(path, out var o) && Fit(o, type) is Object f) return f;
            if (cache.TryGetValue((path, type), out var c)) return c;
            foreach (var e in exts)
            {
                var file = Path.Combine(Root, path + "." + e);
                if (File.Exists(file) && (type == typeof(Object) || type == typeof(TextAsset))) return cache[(path, type)] = new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path));
            }
            // A path with no registered asset and no text file gives a blank sprite, texture,
            // audio clip or material, or a new instance of the type, unlike Unity, which returns
            // null for any resource it can't find.
            var p = Placeholder(type, Path.GetFileName(path));
            if (p != null) cache[(path, type)] = p;
            return p;
        }
        static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Sprite)) return Sprite.Blank(name);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(4, 4) { name = name };
            if (type == typeof(AudioClip)) return AudioClip.Blank(name);
            if (type == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
            if (type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset) || type.IsAbstract || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            try { var o = (Object)Activator.CreateInstance(type, true); o.name = name; return o; } catch { return null; }
        }
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
        public static Object[] LoadAll(string path, Type type)
        {
            var r = new List<Object>();
            var pre = path.TrimEnd('/');
            foreach (var kv in Engine.resources)
                if ((pre == "" || kv.Key == pre || kv.Key.StartsWith(pre + "/")) && Fit(kv.Value, type) is Object f) r.Add(f);
            var dir = Path.Combine(Root, pre);
            if (Directory.Exists(dir) && (type == typeof(Object) || type == typeof(TextAsset)))
            {
                var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var file in files)
                    if (Array.IndexOf(exts, Path.GetExtension(file).TrimStart('.').ToLowerInvariant()) >= 0)
                    {
                        var rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
                        rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                        r.Add(Load(rel, typeof(TextAsset)));
                    }
            }
            return r.ToArray();
        }
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        /// <summary>
        /// The request is already finished when it is returned, because the asset is loaded
        /// synchronously, unlike Unity, where the request completes on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { var r = new ResourceRequest { asset = Load(path, type) }; r.Finish(); return r; }
        /// <summary>
        /// Nothing is freed here, unlike Unity, which unloads assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
        /// <summary>
        /// The body is empty, so the asset stays loaded, unlike Unity, which unloads it from
        /// memory.
        /// </summary>
        public static void UnloadAsset(Object o) { }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Array.ConvertAll(FindObjectsOfTypeAll(typeof(T)), o => (T)o);
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var r = Engine.FindObjects(type, true, false);
            foreach (var a in Engine.assets)
            {
                if (a is GameObject g) { foreach (var c in g.GetComponentsInChildren(typeof(Component), true)) if (type.IsInstanceOfType(c)) r.Add(c); if (type == typeof(GameObject)) r.Add(g); }
                else if (type.IsInstanceOfType(a) && !r.Contains(a)) r.Add(a);
            }
            foreach (var w in Engine.others) if (w.TryGetTarget(out var o) && o && type.IsInstanceOfType(o) && !r.Contains(o)) r.Add(o);
            var arr = (Object[])Array.CreateInstance(type, r.Count);
            r.CopyTo(arr);
            return arr;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        internal static void Forget() => data = null;
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unesc(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else b.Append(s[i]);
            return b.ToString();
        }
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        var k = Unesc(p[1]); var v = Unesc(p[2]);
                        data[k] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return data;
            }
        }
        static void Write()
        {
            var b = new StringBuilder();
            foreach (var kv in Prefs)
                b.Append(kv.Value is int ? "i" : kv.Value is float ? "f" : "s").Append('\t').Append(Esc(kv.Key)).Append('\t')
                 .Append(Esc(kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString())).Append('\n');
            File.WriteAllText(FilePath, b.ToString());
        }
        /// <summary>
        /// Every setter and every delete rewrites the whole prefs file at once, while Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = value; Write(); }
        public static void SetFloat(string key, float value) { Prefs[key] = value; Write(); }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; Write(); }
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Write(); }
        public static void DeleteAll() { Prefs.Clear(); Write(); }
        public static void Save() => Write();
    }
}
