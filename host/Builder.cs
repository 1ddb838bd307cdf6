// Helpers that build scene objects in code: GameObjects with components and their inspector fields, UI pieces, assets.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Builder
{
    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // SetParent with worldPositionStays false keeps the fresh local transform, so the new
        // object sits at the parent's origin rather than keeping a world position.
        if (parent != null) g.transform.SetParent(parent, false);
        if (!active) g.SetActive(false);
        return g;
    }
    /// <summary>
    /// The position is assigned after parenting and in world space, so pos is a world point even
    /// when a parent is given.
    /// </summary>
    public static GameObject Go(string name, Vector3 pos, Transform parent = null) { var g = Go(name, parent); g.transform.position = pos; return g; }
    public static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent, false);
        if (!active) g.SetActive(false);
        return g;
    }

    // AddComponent, then inspector fields as name/value pairs: g.Add<X>("speed", 2f, "target", t)
    public static T Add<T>(this GameObject g, params object[] kv) where T : Component => g.AddComponent<T>().Set(kv);
    public static T Set<T>(this T o, params object[] kv)
    {
        // Pairs are read two at a time: an even slot must be a string name and the next slot its
        // value. An odd count makes kv[i + 1] throw, and a non-string name fails the cast.
        for (int i = 0; i < kv.Length; i += 2) SetField(o, (string)kv[i], kv[i + 1]);
        return o;
    }
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static void SetField(object o, string name, object v)
    {
        // DeclaredOnly finds only members declared on that exact type, so the loop climbs from the
        // runtime type through each base type; this reaches private base-class fields. At each
        // level a field is tried before a writable property, and the first match wins, so a
        // derived member hides a base one of the same name.
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, Declared);
            if (f != null) { f.SetValue(o, Fit(v, f.FieldType)); return; }
            var p = t.GetProperty(name, Declared);
            if (p != null && p.CanWrite) { p.SetValue(o, Fit(v, p.PropertyType)); return; }
        }
        // No level has the name: the error carries the runtime type's name and the missing member.
        throw new MissingFieldException(o.GetType().Name, name);
    }
    static object Fit(object v, Type t)
    {
        // Null and values already assignable to the target type pass through unchanged.
        if (v == null || t.IsInstanceOfType(v)) return v;
        // A number becomes a LayerMask bit set, e.g. 256 gives the mask holding layer 8 only.
        if (t == typeof(LayerMask)) return (LayerMask)Convert.ToInt32(v);
        if (t.IsEnum) return Enum.ToObject(t, v);
        // Remaining cases convert by IConvertible, e.g. an int 3 for a float field becomes 3f;
        // values without a conversion throw.
        return Convert.ChangeType(v, t);
    }

    // Blank placeholder assets for the sprite, texture and clip fields left empty: "<Type>/<field>".
    public static T Fill<T>(this T c) where T : Component
    {
        // Walks from the concrete type up to, but not into, MonoBehaviour. A field counts as empty
        // by UnityEngine.Object's truth test. The path uses the name of the level that declares
        // the field, so a base class's field loads from "<BaseName>/<field>".
        for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(Declared))
                if ((f.FieldType == typeof(Sprite) || f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Texture2D)) && !(f.GetValue(c) as UnityEngine.Object))
                    f.SetValue(c, Resources.Load(t.Name + "/" + f.Name, f.FieldType));
        return c;
    }

    // UI pieces
    public static GameObject Canvas(string name, Transform parent = null)
    {
        // With no parent the canvas becomes a root object that still carries a RectTransform;
        // otherwise Ui parents it.
        var g = parent == null ? new GameObject(name, typeof(RectTransform)) : Ui(name, parent);
        g.AddComponent<Canvas>(); g.AddComponent<CanvasScaler>(); g.AddComponent<GraphicRaycaster>();
        return g;
    }
    /// <summary>
    /// Reuses a CanvasGroup already on the object, so repeated calls only change its alpha.
    /// </summary>
    public static CanvasGroup Group(this GameObject g, float alpha = 1f) { var c = g.GetComponent<CanvasGroup>() ?? g.AddComponent<CanvasGroup>(); c.alpha = alpha; return c; }
    public static Text Text(Transform parent, string name, string text = "")
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }
    public static Image Image(Transform parent, string name, string sprite = null, bool active = true)
    {
        var i = Ui(name, parent, active).AddComponent<Image>();
        if (sprite != null) i.sprite = Sprite(sprite);
        return i;
    }
    public static Button Button(Transform parent, string name, string label = null, UnityAction click = null)
    {
        // The Image built here becomes the button's target graphic. An optional label becomes a
        // child Text named "Text".
        var img = Image(parent, name);
        var b = img.gameObject.AddComponent<Button>();
        b.targetGraphic = img;
        if (label != null) Text(img.transform, "Text", label);
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    // assets
    public static Sprite Sprite(string path) => Resources.Load<Sprite>(path);
    public static AudioClip Clip(string path) => Resources.Load<AudioClip>(path);
    /// <summary>
    /// Files are numbered from 1: path "step", n 3 loads "step1", "step2", "step3".
    /// </summary>
    public static AudioClip[] Clips(string path, int n) { var a = new AudioClip[n]; for (int i = 0; i < n; i++) a[i] = Clip(path + (i + 1)); return a; }
    public static TextAsset Xml(string path) => Resources.Load<TextAsset>("XML/" + path);
    // A prefab: kept across loads, never woken; registered for Resources.Load when a path is given.
    public static GameObject Prefab(GameObject g, string path = null)
    {
        Engine.MakeAsset(g);
        if (path != null) Engine.AddResource(path, g);
        return g;
    }
}
