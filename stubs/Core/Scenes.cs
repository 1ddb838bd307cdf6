// Stand-in of UnityEngine.SceneManagement (Unity engine): scenes over the host's scene list.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        readonly int h;
        internal Scene(int handle) { h = handle; }
        public int handle => h;
        public string name => h == -1 ? "DontDestroyOnLoad" : h > 0 && h <= Engine.scenes.Count ? Engine.scenes[h - 1].name : "";
        public int buildIndex => h > 0 ? h - 1 : -1;
        public string path => h > 0 ? $"Assets/Scenes/{name}.unity" : "";
        public bool isLoaded => h == -1 || Engine.loaded.Contains(h) || h == 0 && Engine.activeScene == 0;
        public bool IsValid() => h != 0 || Engine.activeScene == 0;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            var r = new List<GameObject>();
            foreach (var t in Engine.roots) if (!t.m_destroyed && t.go.sceneHandle == h) r.Add(t.go);
            return r.ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.h == b.h;
        public static bool operator !=(Scene a, Scene b) => a.h != b.h;
        public bool Equals(Scene o) => h == o.h;
        public override bool Equals(object o) => o is Scene s && s.h == h;
        public override int GetHashCode() => h;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
        internal static void RaiseLoaded(Scene s, LoadSceneMode m)
        {
            if (m == LoadSceneMode.Single) Raise(() => activeSceneChanged?.Invoke(default, s));
            Raise(() => sceneLoaded?.Invoke(s, m));
        }
        internal static void RaiseUnloaded(Scene s) => Raise(() => sceneUnloaded?.Invoke(s));
        static void Raise(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        public static int sceneCount => Math.Max(1, Engine.loaded.Count);
        public static int sceneCountInBuildSettings => Engine.scenes.Count;
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        public static bool SetActiveScene(Scene s) { if (!Engine.loaded.Contains(s.handle)) return false; Engine.activeScene = s.handle; return true; }
        /// <summary>
        /// An index past the loaded scenes returns the active scene here, unlike Unity, which
        /// throws an ArgumentException for an out-of-range index.
        /// </summary>
        public static Scene GetSceneAt(int i) { var l = new List<int>(Engine.loaded); l.Sort(); return new Scene(i < l.Count ? l[i] : Engine.activeScene); }
        public static Scene GetSceneByName(string name) { int i = Index(name); return new Scene(i >= 0 && Engine.loaded.Contains(i + 1) ? i + 1 : 0); }
        public static Scene GetSceneByBuildIndex(int i) => new Scene(Engine.loaded.Contains(i + 1) ? i + 1 : 0);
        static int Index(string name)
        {
            for (int i = 0; i < Engine.scenes.Count; i++) if (Engine.scenes[i].name == name || name.EndsWith("/" + Engine.scenes[i].name) || name == $"Assets/Scenes/{Engine.scenes[i].name}.unity") return i;
            return -1;
        }
        static AsyncOperation Queue(int index, LoadSceneMode mode, bool async, string what)
        {
            if (index < 0 || index >= Engine.scenes.Count) { Debug.LogError($"Scene '{what}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded."); return null; }
            var op = async ? new AsyncOperation() : null;
            Engine.loads.Add((index, mode, op));
            return op;
        }
        public static void LoadScene(string sceneName) => Queue(Index(sceneName), LoadSceneMode.Single, false, sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(Index(sceneName), mode, false, sceneName);
        public static void LoadScene(int sceneBuildIndex) => Queue(sceneBuildIndex, LoadSceneMode.Single, false, sceneBuildIndex.ToString());
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Queue(sceneBuildIndex, mode, false, sceneBuildIndex.ToString());
        public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(Index(sceneName), LoadSceneMode.Single, true, sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(Index(sceneName), mode, true, sceneName);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Queue(sceneBuildIndex, LoadSceneMode.Single, true, sceneBuildIndex.ToString());
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Queue(sceneBuildIndex, mode, true, sceneBuildIndex.ToString());
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Unload(Index(sceneName) + 1);
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => Unload(sceneBuildIndex + 1);
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Unload(scene.handle);
        /// <summary>
        /// The scene is unloaded before this returns, and the operation is already finished, unlike
        /// Unity, where unloading completes over later frames.
        /// </summary>
        static AsyncOperation Unload(int h) { Engine.UnloadNow(h); var op = new AsyncOperation(); op.Finish(); return op; }
    }
}
