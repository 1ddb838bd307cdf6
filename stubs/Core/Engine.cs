// Stand-in of the Unity player loop (Unity engine): frames, lifecycle messages, coroutines, Invoke, Destroy, Instantiate, scenes; the host's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        public const float FrameSeconds = 0.02f;
        public static int Frame { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static Action<string> LogSink = Console.WriteLine;
        internal static event Action FixedStep, AfterUpdate, EndOfFrame, Resetting;

        internal static double time, unscaledTime, levelLoadTime;
        internal static float timeScale = 1f, fixedDeltaTime = FrameSeconds;
        internal static bool inFixed;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> assets = new List<Object>(), scriptables = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        internal static readonly List<WeakReference<Object>> others = new List<WeakReference<Object>>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<(int index, LoadSceneMode mode, AsyncOperation op)> loads = new List<(int, LoadSceneMode, AsyncOperation)>();
        internal static readonly HashSet<int> loaded = new HashSet<int>();
        internal static int activeScene, creatingScene;
        static readonly List<(Object o, double at)> doomed = new List<(Object, double)>();
        static readonly List<GameObject> built = new List<GameObject>();
        static int building;
        static long seq;

        internal sealed class InvokeTimer { public MonoBehaviour owner; public string method; public double due; public float rate; public int frame; }

        // ---- host API ----
        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        public static void AddResource(string path, Object asset) => resources[path] = asset;
        public static T MakeAsset<T>(T obj) where T : Object
        {
            var g = obj as GameObject ?? (obj as Component)?.go;
            if (g == null) { obj.m_asset = true; assets.Add(obj); return obj; }
            if (g.tr.m_parent != null) g.tr.SetParent(null, true);
            void Mark(GameObject x) { x.m_asset = true; x.dormant = false; built.Remove(x); objects.Remove(x); foreach (var c in x.tr.children) Mark(c.go); }
            Mark(g); roots.Remove(g.tr); assets.Add(g);
            return obj;
        }
        // Project Settings > Script Execution Order: at a scene's wake, scripts of a lower order get Awake/OnEnable first.
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
        public static IDisposable Building() { building++; return new Scope(); }
        sealed class Scope : IDisposable { bool done; public void Dispose() { if (done) return; done = true; if (--building == 0) WakeBuilt(); } }
        static void WakeBuilt()
        {
            var list = built.ToArray(); built.Clear();
            foreach (var g in list) g.dormant = false;
            var comps = new List<Component>();
            foreach (var g in list) comps.AddRange(g.comps);
            foreach (var c in System.Linq.Enumerable.OrderBy(comps, c => ExecutionOrder.TryGetValue(c.GetType(), out var o) ? o : 0))
                if (!c.go.m_destroyed && !c.go.m_asset && c.go.activeInHierarchy && !c.m_destroyed) Enable(c);
        }
        public static void Run(float seconds) { int n = (int)Math.Ceiling(seconds / FrameSeconds - 1e-4); for (int i = 0; i < n; i++) Step(); }

        public static void Step()
        {
            Frame++;
            // Every frame lasts exactly 0.02 seconds of unscaled time, and that times timeScale of
            // game time, whereas Unity's frame times vary with the real frame rate.
            time += 0.02 * timeScale; unscaledTime += 0.02;
            InputFeed.BeginFrame();
            for (int i = 0, n = behaviours.Count; i < n; i++)
                if (behaviours[i] is var mb && !mb.started && mb.onEnabled && !mb.m_destroyed && !Doomed(mb))
                { mb.started = true; if (Call(mb, "Start") is IEnumerator e) StartRoutine(mb, e, null); }
            // Exactly one fixed pass runs per frame whenever timeScale is above zero, whatever
            // fixedDeltaTime holds, whereas Unity runs as many fixed steps as the accumulated time
            // needs, which can be none or several in one frame.
            if (timeScale > 0f)
            {
                inFixed = true;
                CallLoopMessage(0);
                inFixed = false;
                Raise(FixedStep);
                RunRoutines(1);
            }
            CallLoopMessage(1);
            RunRoutines(0);
            RunInvokes();
            Raise(AfterUpdate);
            CallLoopMessage(2);
            RunRoutines(2);
            Raise(EndOfFrame);
            FlushDestroy();
            while (loads.Count > 0)
            {
                var l = loads[0];
                // Progress here only ever reads 0, 0.9 or 1, and a load that may activate
                // completes within a single Step, whereas Unity reports rising progress over
                // however many frames the load takes.
                if (l.op != null && !l.op.allowSceneActivation) { l.op.progress = 0.9f; break; }
                loads.RemoveAt(0);
                LoadNow(l.index, l.mode);
                l.op?.Finish();
            }
            behaviours.RemoveAll(b => b.m_destroyed);
            objects.RemoveAll(o => o.m_destroyed);
            if (Frame % 500 == 0) others.RemoveAll(w => !w.TryGetTarget(out var o) || o.m_destroyed);
            InputFeed.EndFrame();
        }
        static readonly Dictionary<Type, Action<MonoBehaviour>[]> loopMsgs = new Dictionary<Type, Action<MonoBehaviour>[]>();
        static readonly string[] loopNames = { "FixedUpdate", "Update", "LateUpdate" };
        static Action<MonoBehaviour> Caller<T>(MethodInfo m) where T : MonoBehaviour { var d = (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), m); return mb => d((T)mb); }
        static Action<MonoBehaviour> LoopCaller(Type t, string n)
        {
            var m = FindMethod(t, n);
            if (m == null) return null;
            if (m.GetParameters().Length > 0 || m.ReturnType != typeof(void)) return mb => Call(mb, n);
            return (Action<MonoBehaviour>)typeof(Engine).GetMethod(nameof(Caller), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(m.DeclaringType).Invoke(null, new object[] { m });
        }
        static int pass;
        static void CallLoopMessage(int which)
        {
            pass++;
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                var mb = behaviours[i];
                if (!mb.started || !mb.onEnabled || mb.m_destroyed || mb.enabledPass == pass) continue;
                var ms = mb.loop;
                if (ms == null) { var t = mb.GetType(); if (!loopMsgs.TryGetValue(t, out ms)) loopMsgs[t] = ms = Array.ConvertAll(loopNames, x => LoopCaller(t, x)); mb.loop = ms; }
                if (ms[which] == null) continue;
                try { ms[which](mb); } catch (Exception e) { Debug.LogException(e); }
            }
        }
        static void Raise(Action a) { if (a == null) return; foreach (Action h in a.GetInvocationList()) try { h(); } catch (Exception e) { Debug.LogException(e); } }

        public static void Reset()
        {
            foreach (var g in objects) { g.m_destroyed = true; foreach (var c in g.comps) c.m_destroyed = true; }
            foreach (var o in assets) { o.m_destroyed = true; if (o is GameObject a) foreach (var c in a.comps) c.m_destroyed = true; }
            objects.Clear(); roots.Clear(); behaviours.Clear(); assets.Clear(); scriptables.Clear(); routines.Clear(); invokes.Clear();
            resources.Clear(); others.Clear(); scenes.Clear(); loads.Clear(); loaded.Clear(); doomed.Clear(); built.Clear();
            building = 0; activeScene = creatingScene = 0; Frame = 0; time = unscaledTime = levelLoadTime = 0; timeScale = 1f; fixedDeltaTime = FrameSeconds;
            // Random gets the same fixed seed on every Reset, so runs repeat, whereas Unity starts
            // it from a different seed on each launch.
            QuitRequested = false; Random.InitState(12345); SceneManager.ClearEvents(); InputFeed.Clear(); PlayerPrefs.Forget(); Screen.Restore(); Resources.cache.Clear(); Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
            Raise(Resetting);
        }

        // ---- objects ----
        internal static void Register(GameObject g)
        {
            objects.Add(g);
            g.sceneHandle = creatingScene != 0 ? creatingScene : activeScene;
            if (building > 0) { g.dormant = true; built.Add(g); }
        }
        internal static IEnumerable<GameObject> LiveObjects() { foreach (var g in objects.ToArray()) if (!g.m_destroyed) yield return g; }
        internal static void RootsChanged(Transform t) { if (t.m_parent != null) roots.Remove(t); else if (!t.go.m_asset && !roots.Contains(t)) roots.Add(t); }
        internal static List<Transform> RootList(Transform t) => t.go.m_asset ? new List<Transform> { t } : roots;

        internal static Component AddComponentTo(GameObject g, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError($"AddComponent: '{type}' is not a component type."); return null; }
            if (typeof(Transform).IsAssignableFrom(type)) return SetTransform(g, type);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && g.GetComponent(t) == null) AddComponentTo(g, t);
            var c = Bare(g, type);
            if (!g.dormant && !g.m_asset && g.activeInHierarchy) Enable(c);
            return c;
        }
        static Component Bare(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g; g.comps.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            FillDefaults(c, 0);
            return c;
        }
        static Transform SetTransform(GameObject g, Type type)
        {
            var old = g.tr;
            if (old != null && (old.GetType() == type || !type.IsSubclassOf(old.GetType()))) return old;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.go = g; g.tr = t;
            if (old == null) { g.comps.Insert(0, t); if (!g.m_asset) roots.Add(t); return t; }
            t.m_LocalPosition = old.m_LocalPosition; t.m_LocalRotation = old.m_LocalRotation; t.m_LocalScale = old.m_LocalScale; t.m_parent = old.m_parent;
            var sib = old.m_parent != null ? old.m_parent.children : roots;
            int i = sib.IndexOf(old); if (i >= 0) sib[i] = t;
            t.children.AddRange(old.children); foreach (var ch in t.children) ch.m_parent = t;
            old.m_destroyed = true; g.comps[g.comps.IndexOf(old)] = t;
            return t;
        }

        internal static void Activate(GameObject g)
        {
            if (g.m_destroyed || g.dormant || g.m_asset) return;
            foreach (var c in g.comps.ToArray()) { if (!g.activeInHierarchy) return; if (!c.m_destroyed) Enable(c); }
            foreach (var ch in g.tr.children.ToArray()) if (ch.go.m_active && g.activeInHierarchy) Activate(ch.go);
        }
        static void Enable(Component c)
        {
            if (!(c is MonoBehaviour mb)) { c.awoken = true; return; }
            if (!mb.awoken) { mb.awoken = true; FillDefaults(mb, 0); Call(mb, "Awake"); if (mb.m_destroyed || !mb.go.activeInHierarchy) return; }
            if (mb.m_enabled && !mb.onEnabled) { mb.onEnabled = true; mb.enabledPass = pass; Call(mb, "OnEnable"); }
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour mb) { StopRoutines(mb, _ => true); if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); } }
            foreach (var ch in g.tr.children.ToArray()) if (ch.go.m_active) Deactivate(ch.go);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || mb.m_destroyed || mb.go.dormant || !mb.go.activeInHierarchy) return;
            if (mb.m_enabled && !mb.onEnabled) { mb.onEnabled = true; mb.enabledPass = pass; Call(mb, "OnEnable"); }
            else if (!mb.m_enabled && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
        }
        internal static ScriptableObject MakeScriptable(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            FillDefaults(so, 0); scriptables.Add(so);
            Call(so, "Awake"); Call(so, "OnEnable");
            return so;
        }

        internal static void DestroyLater(Object o, float t) { if (o.m_asset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; } doomed.Add((o, time + Math.Max(0f, t))); }
        // Destroyed (itself, its object or a parent) by the end of this frame: Unity gives it no Start.
        static bool Doomed(Component c) => doomed.Exists(d => d.at <= time + 1e-6 && (ReferenceEquals(d.o, c) || d.o is GameObject g && c.transform.IsChildOf(g.tr)));
        static void FlushDestroy()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var now = doomed.FindAll(d => d.at <= time + 1e-6);
                if (now.Count == 0) return;
                doomed.RemoveAll(d => d.at <= time + 1e-6);
                foreach (var d in now) if (!d.o.m_destroyed) DestroyNow(d.o);
            }
        }
        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy && !g.dormant && !g.m_asset) Deactivate(g);
                void Kill(GameObject x) { foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.m_destroyed) Call(mb, "OnDestroy"); foreach (var ch in x.tr.children.ToArray()) Kill(ch.go); }
                void Mark(GameObject x)
                {
                    x.m_destroyed = true;
                    foreach (var c in x.comps) { c.m_destroyed = true; if (c is MonoBehaviour mb) Forget(mb); }
                    foreach (var ch in x.tr.children) Mark(ch.go);
                }
                Kill(g); Mark(g);
                if (g.tr.m_parent != null) g.tr.m_parent.children.Remove(g.tr); else roots.Remove(g.tr);
                assets.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                    Forget(mb);
                }
                c.m_destroyed = true; c.go.comps.Remove(c);
            }
            else
            {
                if (o is ScriptableObject) { Call(o, "OnDisable"); Call(o, "OnDestroy"); }
                o.m_destroyed = true; assets.Remove(o); scriptables.Remove(o);
            }
        }
        static void Forget(MonoBehaviour mb) { StopRoutines(mb, _ => true); invokes.RemoveAll(i => i.owner == mb); }

        internal static void KeepOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            if (g == null) return;
            if (g.tr.m_parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            g.sceneHandle = -1;
        }

        internal static List<Object> FindObjects(Type type, bool inactive, bool first)
        {
            var r = new List<Object>();
            if (typeof(ScriptableObject).IsAssignableFrom(type)) { foreach (var s in scriptables) if (!s.m_destroyed && type.IsInstanceOfType(s)) r.Add(s); return r; }
            foreach (var g in LiveObjects())
            {
                if (!inactive && !g.activeInHierarchy) continue;
                if (type == typeof(GameObject)) r.Add(g);
                else foreach (var c in g.comps) if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
                if (first && r.Count > 0) break;
            }
            return r;
        }
        internal static GameObject FindGameObject(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var g in LiveObjects())
            {
                if (g.m_name != parts[0] || rooted && g.tr.m_parent != null) continue;
                var t = parts.Length > 1 ? g.tr.Find(parts[1]) : g.tr;
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject so)
            {
                var n = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, n, map, 0); n.m_name = so.m_name + "(Clone)"; scriptables.Add(n);
                Call(n, "Awake"); Call(n, "OnEnable");
                return n;
            }
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null) { var n = original.ShallowCopy(); n.m_asset = false; n.m_name = original.m_name + "(Clone)"; return n; }
            GameObject copy;
            using (Building())
            {
                copy = CopyTree(src, map);
                foreach (var kv in new List<KeyValuePair<object, object>>(map)) if (kv.Key is Component a && a.GetType() != typeof(Transform)) CopyFields(a, kv.Value, map, 0);
                copy.m_name = src.m_name + "(Clone)";
                if (parent != null) copy.tr.SetParent(parent, false);
                if (pos.HasValue) { copy.tr.position = pos.Value; copy.tr.rotation = rot.Value; }
                else if (parent == null || worldStays) { copy.tr.position = src.tr.position; copy.tr.rotation = src.tr.rotation; }
            }
            return original is GameObject ? copy : (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.m_name);
            if (src.tr.GetType() != typeof(Transform)) SetTransform(g, src.tr.GetType());
            g.tag = src.tag; g.layer = src.layer; g.isStatic = src.isStatic; g.m_active = src.m_active; g.hideFlags = src.hideFlags;
            g.tr.m_LocalPosition = src.tr.m_LocalPosition; g.tr.m_LocalRotation = src.tr.m_LocalRotation; g.tr.m_LocalScale = src.tr.m_LocalScale;
            map[src] = g; map[src.tr] = g.tr;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.m_destroyed) continue;
                var n = Bare(g, c.GetType());
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                n.hideFlags = c.hideFlags; map[c] = n;
            }
            foreach (var ch in src.tr.children)
            {
                var cg = CopyTree(ch.go, map);
                cg.tr.m_parent = g.tr; g.tr.children.Add(cg.tr); roots.Remove(cg.tr);
            }
            return g;
        }

        // ---- serialized fields ----
        static readonly Dictionary<Type, List<FieldInfo>> serFields = new Dictionary<Type, List<FieldInfo>>(), copyFields = new Dictionary<Type, List<FieldInfo>>();
        static readonly Assembly self = typeof(Engine).Assembly;
        static bool CoreBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(ValueType);
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsLiteral && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerType(f.FieldType);
        internal static bool SerType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && SerType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsGenericTypeDefinition || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsValueType && t.Assembly == self || t.IsDefined(typeof(SerializableAttribute), false);
        }
        static List<FieldInfo> SerFields(Type type)
        {
            if (serFields.TryGetValue(type, out var l)) return l;
            l = new List<FieldInfo>();
            for (var t = type; t != null && !CoreBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) l.Add(f);
            return serFields[type] = l;
        }
        static List<FieldInfo> FieldsToCopy(Type type)
        {
            if (copyFields.TryGetValue(type, out var l)) return l;
            l = new List<FieldInfo>();
            for (var t = type; t != null && !CoreBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == self ? !f.IsLiteral : IsSerialized(f)) l.Add(f);
            return copyFields[type] = l;
        }
        internal static void FillDefaults(object o, int depth)
        {
            foreach (var f in SerFields(o.GetType()))
            {
                var ft = f.FieldType; var v = f.GetValue(o);
                if (v == null)
                {
                    if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft == typeof(string)) v = "";
                    else if (ft.IsGenericType) v = Activator.CreateInstance(ft);
                    else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && depth < 7 && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) v = Activator.CreateInstance(ft, true);
                    else continue;
                    f.SetValue(o, v);
                }
                if (!ft.IsValueType && !ft.IsArray && !ft.IsGenericType && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && depth < 7) FillDefaults(v, depth + 1);
            }
        }
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in FieldsToCopy(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
        }
        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || depth > 10) return v;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var a = (Array)v; var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) n.Add(CloneValue(e, map, depth + 1));
                return n;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || t.GetGenericTypeDefinition() == typeof(HashSet<>))) return Activator.CreateInstance(t, v);
            if (t.IsValueType ? t.Assembly != self && !t.Namespace?.StartsWith("System") == true : SerType(t))
            {
                if (map.TryGetValue(v, out var seen)) return seen;
                var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                if (!t.IsValueType) map[v] = n;
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argc = 0)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; t != null && !CoreBase(t) && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && (m == null || Score(mi, argc) > Score(m, argc))) m = mi;
            return methods[(type, name, argc)] = m;
        }
        static int Score(MethodInfo m, int argc) { int n = m.GetParameters().Length; return n == argc ? 2 : n == 0 ? 1 : 0; }
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            var ps = m.GetParameters();
            object[] a = ps.Length == 0 ? null : new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                a[i] = args != null && i < args.Length ? args[i] : ps[i].HasDefaultValue ? ps[i].DefaultValue : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            try { return m.Invoke(target, a); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogError($"Failed to call function {m.Name} of class {target.GetType().Name}: {e.Message}"); }
            return null;
        }
        internal static object Call(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args?.Length ?? 0);
            if (m == null) return null;
            if (args != null && args.Length > 0 && m.GetParameters().Length > 0) { var pts = m.GetParameters(); for (int i = 0; i < pts.Length && i < args.Length; i++) if (args[i] != null && !pts[i].ParameterType.IsInstanceOfType(args[i])) return null; }
            return Invoke(target, m, args);
        }
        internal static object CallByName(MonoBehaviour mb, string name, object value)
        {
            var m = FindMethod(mb.GetType(), name, value == null ? 0 : 1);
            if (m == null) { Debug.LogError($"Trying to call method {mb.GetType().Name}.{name} which does not exist."); return null; }
            return Invoke(mb, m, value == null ? null : new[] { value });
        }
        internal static bool Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions opt)
        {
            bool any = false;
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                var m = FindMethod(mb.GetType(), name, hasValue ? 1 : 0);
                if (m == null) continue;
                any = true;
                Invoke(mb, m, hasValue ? new[] { value } : null);
            }
            if (!any && opt == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {name} has no receiver!");
            return any;
        }
        internal static void Broadcast(GameObject g, string name, object value, bool hasValue, SendMessageOptions opt)
        {
            bool any = false;
            void Go(GameObject x) { if (!x.activeInHierarchy) return; any |= Send(x, name, value, hasValue, SendMessageOptions.DontRequireReceiver); foreach (var ch in x.tr.children.ToArray()) Go(ch.go); }
            Go(g);
            if (!any && opt == SendMessageOptions.RequireReceiver) Debug.LogError($"BroadcastMessage {name} has no receiver!");
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e, string method)
        {
            if (e == null) { Debug.LogError($"Coroutine '{method}' couldn't be started!"); return null; }
            if (mb.go == null || mb.m_destroyed || !mb.go.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!"); return null; }
            var c = new Coroutine { owner = mb, root = e, method = method };
            c.stack.Push(e); routines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopRoutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var c in routines) if (c.owner == mb && !c.done && which(c)) c.done = true;
        }
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { Finish(c); return; }
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!moved) { c.stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator ie) { c.stack.Push(ie); continue; }
                if (cur is Coroutine other) { if (other.done) continue; other.waiters.Add(c); }
                c.wait = cur; c.frame = Frame; c.seq = seq;
                if (cur is WaitForSeconds ws) c.until = time + ws.seconds;
                return;
            }
        }
        static void Finish(Coroutine c)
        {
            c.done = true;
            foreach (var w in c.waiters.ToArray()) if (!w.done && w.wait == c && w.owner && w.owner.go.activeInHierarchy) Advance(w);
        }
        static void RunRoutines(int phase)
        {
            long s = ++seq;
            foreach (var c in routines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                var w = c.wait;
                bool ready = phase == 1 ? w is WaitForFixedUpdate && c.seq < s
                    : phase == 2 ? w is WaitForEndOfFrame && c.seq < s
                    : w is Coroutine co ? co.done
                    : !(w is WaitForFixedUpdate || w is WaitForEndOfFrame) && c.frame < Frame && (!(w is WaitForSeconds) || time >= c.until - 1e-6) && (!(w is AsyncOperation op) || op.isDone);
                if (ready) Advance(c);
            }
            routines.RemoveAll(c => c.done);
        }
        internal static void AddInvoke(MonoBehaviour mb, string method, float t, float rate) => invokes.Add(new InvokeTimer { owner = mb, method = method, due = time + t, rate = rate, frame = Frame });
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (!i.owner) { invokes.Remove(i); continue; }
                if (i.frame >= Frame || time < i.due - 1e-6) continue;
                if (i.rate > 0f) i.due += i.rate; else invokes.Remove(i);
                CallByName(i.owner, i.method, null);
            }
        }

        // ---- scenes ----
        internal static void LoadNow(int index, LoadSceneMode mode)
        {
            int h = index + 1;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var r in roots.ToArray()) if (r.go.sceneHandle != -1 && !r.m_destroyed) DestroyNow(r.go);
                FlushDestroy();
                foreach (var old in loaded) SceneManager.RaiseUnloaded(new Scene(old));
                loaded.Clear(); activeScene = h; levelLoadTime = time;
            }
            loaded.Add(h);
            creatingScene = h;
            using (Building()) { try { scenes[index].build?.Invoke(); } catch (Exception e) { Debug.LogException(e); } }
            creatingScene = 0;
            SceneManager.RaiseLoaded(new Scene(h), mode);
        }
        internal static void UnloadNow(int h)
        {
            foreach (var r in roots.ToArray()) if (r.go.sceneHandle == h && !r.m_destroyed) DestroyNow(r.go);
            if (loaded.Remove(h)) SceneManager.RaiseUnloaded(new Scene(h));
        }
    }
}
