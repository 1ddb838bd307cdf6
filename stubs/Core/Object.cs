// Stand-in of UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject (Unity engine): the object model.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = ++lastId; return o; }
        internal string m_name = "";
        internal bool m_destroyed, m_asset;
        public HideFlags hideFlags;
        public Object() { if (!(this is GameObject || this is Component)) Engine.others.Add(new WeakReference<Object>(this)); }
        public string name
        {
            get => this is Component c && c.go != null ? c.go.m_name : m_name;
            set { if (this is Component c && c.go != null) c.go.m_name = value; else m_name = value; }
        }
        public int GetInstanceID() => id;
        public override int GetHashCode() => id;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && m_destroyed;
        public override string ToString() => m_destroyed ? "null" : $"{name} ({GetType().FullName})";
        static bool Dead(Object o) => o is null || o.m_destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.DestroyLater(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!Dead(obj)) Engine.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored, so this behaves exactly like the one-argument
        /// overload. In Unity the flag must be true before an asset can be destroyed.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.KeepOnLoad(target);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => Engine.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, true, position, rotation);
        public static T FindObjectOfType<T>() where T : Object => (T)Engine.FindObjects(typeof(T), false, true).Find(_ => true);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)Engine.FindObjects(typeof(T), includeInactive, true).Find(_ => true);
        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type, false, true).Find(_ => true);
        public static Object FindObjectOfType(Type type, bool includeInactive) => Engine.FindObjects(type, includeInactive, true).Find(_ => true);
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T), false, false).ConvertAll(o => (T)o).ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Engine.FindObjects(typeof(T), includeInactive, false).ConvertAll(o => (T)o).ToArray();
        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) { var l = Engine.FindObjects(type, includeInactive, false); var a = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), l.Count); l.CopyTo(a); return a; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool m_active = true, dormant;
        internal int sceneHandle;
        string m_tag = "Untagged";
        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { m_name = name; Engine.Register(this); Engine.AddComponentTo(this, typeof(Transform)); }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }

        public GameObject gameObject => this;
        public Transform transform => tr;
        /// <summary>
        /// Any string is accepted and null becomes "Untagged". Unity instead throws when the tag is
        /// not defined in the project's tag list. CompareTag below is a plain string comparison,
        /// whereas Unity reports an error for an undefined tag.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value ?? "Untagged"; }
        public bool activeSelf => m_active;
        public bool activeInHierarchy { get { for (var t = tr; t != null; t = t.m_parent) if (!t.go.m_active) return false; return true; } }
        public Scene scene => new Scene(tr.root.go.sceneHandle);
        public bool CompareTag(string t) => m_tag == t;
        public void SetActive(bool value)
        {
            if (m_active == value || m_destroyed) return;
            bool was = activeInHierarchy; m_active = value; bool now = activeInHierarchy;
            if (was && !now) Engine.Deactivate(this); else if (!was && now) Engine.Activate(this);
        }

        public Component AddComponent(Type type) => Engine.AddComponentTo(this, type);
        public T AddComponent<T>() where T : Component => (T)Engine.AddComponentTo(this, typeof(T));
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c; return null; }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) { foreach (var c in comps) if (c.GetType().Name == type && !c.m_destroyed) return c; return null; }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public bool TryGetComponent(Type type, out Component component) { component = GetComponent(type); return component != null; }
        public Component[] GetComponents(Type type) => Collect(type, false, false, false).ToArray();
        public T[] GetComponents<T>() => Collect(typeof(T), false, false, false).ConvertAll(c => (T)(object)c).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => Collect(type, true, false, includeInactive, true).Find(_ => true);
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Collect(type, true, false, includeInactive).ToArray();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect(typeof(T), true, false, includeInactive).ConvertAll(c => (T)(object)c).ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
        public Component GetComponentInParent(Type type, bool includeInactive) => Collect(type, false, true, includeInactive, true).Find(_ => true);
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => Collect(type, false, true, includeInactive).ToArray();
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => Collect(typeof(T), false, true, includeInactive).ConvertAll(c => (T)(object)c).ToArray();

        internal List<Component> Collect(Type type, bool down, bool up, bool inactive, bool first = false)
        {
            var r = new List<Component>();
            void Own(GameObject g) { if (inactive || g.activeInHierarchy) foreach (var c in g.comps) if (!c.m_destroyed && type.IsInstanceOfType(c)) { r.Add(c); if (first) return; } }
            void Down(GameObject g) { Own(g); foreach (var ch in g.tr.children.ToArray()) { if (first && r.Count > 0) return; Down(ch.go); } }
            if (down) Down(this);
            else if (up) { for (var t = tr; t != null && !(first && r.Count > 0); t = t.m_parent) Own(t.go); }
            else foreach (var c in comps) if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r;
        }

        public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, true, options);
        public void BroadcastMessage(string methodName) => Engine.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object value) => Engine.Broadcast(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => Engine.Broadcast(this, methodName, null, false, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Engine.Broadcast(this, methodName, value, true, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        { bool any = false; for (var t = tr; t != null; t = t.m_parent) any |= Engine.Send(t.go, methodName, value, value != null, SendMessageOptions.DontRequireReceiver); if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!"); }

        public static GameObject Find(string name) => Engine.FindGameObject(name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that no object carries, including one that is not defined, gives null here. Unity
        /// throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { foreach (var g in Engine.LiveObjects()) if (g.m_tag == tag && g.activeInHierarchy) return g; return null; }
        public static GameObject[] FindGameObjectsWithTag(string tag) { var r = new List<GameObject>(); foreach (var g in Engine.LiveObjects()) if (g.m_tag == tag && g.activeInHierarchy) r.Add(g); return r.ToArray(); }
        /// <summary>
        /// Only an empty GameObject named after the enum value is created, with nothing but its
        /// Transform. Unity also adds a mesh filter, a renderer and a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, onEnabled, started;
        internal int enabledPass; // the loop pass (Update...) it was enabled in: that pass skips it, as Unity adds it after the pass
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(string type) => go.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public bool TryGetComponent(Type type, out Component component) => go.TryGetComponent(type, out component);
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => go.GetComponents(results);
        public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
        public Component GetComponentInChildren(Type type, bool includeInactive) => go.GetComponentInChildren(type, includeInactive);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => go.GetComponentsInChildren(includeInactive, results);
        public void GetComponentsInChildren<T>(List<T> results) => go.GetComponentsInChildren(results);
        public Component GetComponentInParent(Type type) => go.GetComponentInParent(type);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => go.GetComponentInParent<T>(includeInactive);
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => go.GetComponentsInParent(type, includeInactive);
        public T[] GetComponentsInParent<T>() => go.GetComponentsInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive) => go.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName) => go.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object value) => go.BroadcastMessage(methodName, value);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => go.BroadcastMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessageUpwards(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled { get => m_enabled; set { if (m_enabled != value) { m_enabled = value; Engine.EnabledChanged(this); } } }
        public bool isActiveAndEnabled => m_enabled && go != null && go.activeInHierarchy && awoken;
    }

    public class MonoBehaviour : Behaviour
    {
        internal Action<MonoBehaviour>[] loop;
        public bool useGUILayout = true;
        public static void print(object message) => Debug.Log(message);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value) => Engine.StartRoutine(this, Engine.CallByName(this, methodName, value) as IEnumerator, methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopRoutines(this, c => c.root == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopRoutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => Engine.StopRoutines(this, c => c.method == methodName);
        public void StopAllCoroutines() => Engine.StopRoutines(this, c => true);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking() => Engine.invokes.Exists(i => i.owner == this);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.method == methodName);
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) => Engine.MakeScriptable(type);
        public static ScriptableObject CreateInstance(string className) { foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) { var t = a.GetType(className); if (t != null) return CreateInstance(t); } return null; }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Engine.MakeScriptable(typeof(T));
    }
}
