// Stand-in of UnityEngine asset types (Unity engine): Texture, Texture2D, RenderTexture, Sprite, Material, Shader, TextAsset, AudioClip, Font, Mesh, PhysicMaterial; blank placeholders that keep their values.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Default = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
        public TextureFormat format { get; } = TextureFormat.RGBA32;
        /// <summary>
        /// Gives a new 4x4 texture on each read with every pixel at zero colour, not the white
        /// texture Unity returns.
        /// </summary>
        public static Texture2D whiteTexture => new Texture2D(4, 4);
        public static Texture2D blackTexture => new Texture2D(4, 4);
        Color[] Pixels => pixels ??= new Color[Math.Max(1, width * height)];
        /// <summary>
        /// Out-of-range coordinates are always clamped, ignoring wrapMode; Unity clamps or repeats
        /// according to the wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => Pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])Pixels.Clone();
        public void SetPixels(Color[] c) => pixels = (Color[])c.Clone();
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        /// <summary>
        /// Any non-null data gives true without decoding, and the size and pixels stay as they
        /// were, while Unity decodes PNG or JPG and resizes.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null;
        /// <summary>
        /// Both encoders give an empty array instead of image bytes.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[0];
        public byte[] EncodeToJPG() => new byte[0];
        public void Resize(int w, int h) { width = w; height = h; pixels = null; }
        public void ReadPixels(Rect source, int destX, int destY) { }
    }
    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
        public bool Create() => true;
        public void Release() { }
        public bool IsCreated() => true;
        public static RenderTexture GetTemporary(int width, int height, int depth = 0) => new RenderTexture(width, height, depth);
        public static void ReleaseTemporary(RenderTexture t) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        /// <summary>
        /// Centred on zero regardless of the pivot, while Unity offsets a sprite's bounds by its
        /// pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, m_name = texture != null ? texture.name : "" };
        /// <summary>
        /// extrude, meshType and border are ignored here, so border stays zero.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default) =>
            Create(texture, rect, pivot, pixelsPerUnit);
        internal static Sprite Blank(string name) { var t = new Texture2D(4, 4) { name = name }; var s = Create(t, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
    }
    public enum SpriteMeshType { FullRect, Tight }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        /// <summary>
        /// Never null here: any name gives a new shader, while Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { m_name = name };
        public static int PropertyToID(string name) { lock (ids) { if (!ids.TryGetValue(name, out int i)) ids[name] = i = ids.Count + 1; return i; } }
        internal static string NameOf(int id) { lock (ids) foreach (var kv in ids) if (kv.Value == id) return kv.Key; return "#" + id; }
        public static void WarmupAllShaders() { }
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalColor(string name, Color value) { }
        public int renderQueue { get; set; } = 2000;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Material(Shader shader) { this.shader = shader; m_name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; m_name = source.m_name; props = new Dictionary<string, object>(source.props); keywords = new HashSet<string>(source.keywords); renderQueue = source.renderQueue; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => (Vector2)Get("_MainTex_ST_Offset", Vector2.zero); set => props["_MainTex_ST_Offset"] = value; }
        public Vector2 mainTextureScale { get => (Vector2)Get("_MainTex_ST_Scale", Vector2.one); set => props["_MainTex_ST_Scale"] = value; }
        object Get(string n, object d) => props.TryGetValue(n, out var v) ? v : d;
        /// <summary>
        /// Always true here, while Unity returns false when the shader lacks the property.
        /// </summary>
        public bool HasProperty(string n) => true;
        public bool HasProperty(int id) => true;
        public void SetFloat(string n, float v) => props[n] = v;
        public void SetFloat(int id, float v) => props[Shader.NameOf(id)] = v;
        public float GetFloat(string n) => Get(n, 0f) is float f ? f : 0f;
        public float GetFloat(int id) => GetFloat(Shader.NameOf(id));
        public void SetInt(string n, int v) => props[n] = (float)v;
        public int GetInt(string n) => (int)GetFloat(n);
        public void SetColor(string n, Color v) => props[n] = v;
        public void SetColor(int id, Color v) => props[Shader.NameOf(id)] = v;
        public Color GetColor(string n) => Get(n, Color.white) is Color c ? c : Color.white;
        public Color GetColor(int id) => GetColor(Shader.NameOf(id));
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero) is Vector4 v ? v : Vector4.zero;
        public void SetTexture(string n, Texture t) => props[n] = t;
        public void SetTexture(int id, Texture t) => props[Shader.NameOf(id)] = t;
        public Texture GetTexture(string n) => Get(n, null) as Texture;
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.props) props[kv.Key] = kv.Value; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { data = bytes; m_name = name; }
        public string text { get { var s = Encoding.UTF8.GetString(data); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; } = 1f;
        public int samples => (int)(length * frequency);
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 2;
        public bool loadInBackground => false;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { m_name = name, length = (float)lengthSamples / frequency, channels = channels, frequency = frequency };
        internal static AudioClip Blank(string name) => new AudioClip { m_name = name };
        public bool LoadAudioData() => true;
        /// <summary>
        /// GetData leaves the array untouched and SetData keeps nothing, though both report
        /// success.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples) => true;
        public bool SetData(float[] data, int offsetSamples) => true;
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { m_name = name; }
        public int fontSize => 14;
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname);
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount => vertices.Length;
        public Bounds bounds { get; set; }
        /// <summary>
        /// Only vertices and triangles are reset here; normals, uv and colors keep their arrays,
        /// while Unity's Clear drops all vertex data.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { if (vertices.Length == 0) { bounds = default; return; } var b = new Bounds(vertices[0], Vector3.zero); foreach (var v in vertices) b.Encapsulate(v); bounds = b; }
    }

    public enum PhysicMaterialCombine { Average, Minimum = 2, Multiply = 1, Maximum = 3 }
    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { m_name = name; }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
        public PhysicMaterialCombine frictionCombine { get; set; }
        public PhysicMaterialCombine bounceCombine { get; set; }
    }
}
