// Stand-in of UnityEngine cameras, renderers, lights, terrain and render/quality settings (Unity engine): nothing is drawn; values are kept.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum ShadowQuality { Disable, HardOnly, All }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Color backgroundColor;
        public int cullingMask = -1;
        public float[] layerCullDistances = new float[32];
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(v.x / (v.z * TanHalf * aspect) * 0.5f + 0.5f, v.y / (v.z * TanHalf) * 0.5f + 0.5f, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) =>
            transform.position + transform.rotation * new Vector3((p.x * 2 - 1) * p.z * TanHalf * aspect, (p.y * 2 - 1) * p.z * TanHalf, p.z);
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        public Ray ScreenPointToRay(Vector3 p) =>
            new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1f)) - transform.position);
    }

    public static class GeometryUtility
    {
        // Inward planes: left, right, bottom, top, near, far.
        public static Plane[] CalculateFrustumPlanes(Camera c)
        {
            var t = c.transform; Vector3 f = t.forward, r = t.right, u = t.up, o = t.position;
            float v = c.fieldOfView * 0.5f, h = Mathf.Atan(Mathf.Tan(v * Mathf.Deg2Rad) * c.aspect) * Mathf.Rad2Deg;
            return new[] {
                new Plane(Quaternion.AngleAxis(-h, u) * r, o), new Plane(Quaternion.AngleAxis(h, u) * -r, o),
                new Plane(Quaternion.AngleAxis(v, r) * u, o), new Plane(Quaternion.AngleAxis(-v, r) * -u, o),
                new Plane(f, o + f * c.nearClipPlane), new Plane(-f, o + f * c.farClipPlane) };
        }
        public static bool TestPlanesAABB(Plane[] planes, Bounds b) =>
            planes.All(p => p.GetDistanceToPoint(b.center) + Mathf.Abs(p.normal.x * b.extents.x) + Mathf.Abs(p.normal.y * b.extents.y) + Mathf.Abs(p.normal.z * b.extents.z) >= 0);
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, object> values = new();
        public bool isEmpty => values.Count == 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetColor(string name, Color value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public Color GetColor(string name) => values.TryGetValue(name, out var v) && v is Color c ? c : default;
        public void Clear() => values.Clear();
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public Material sharedMaterial;
        /// <summary>
        /// Unity's material getter gives the renderer its own copy of the shared material on first
        /// use. This stub returns and sets sharedMaterial itself, so a change through it reaches
        /// every renderer sharing that material.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        readonly MaterialPropertyBlock block = new();
        public void GetPropertyBlock(MaterialPropertyBlock p) => p.values = new(block.values);
        public void SetPropertyBlock(MaterialPropertyBlock p) => block.values = p != null ? new(p.values) : new();
        public bool isVisible { get; private set; }
        /// <summary>
        /// In Unity, bounds enclose the mesh or sprite in world space. This stub gives an empty box
        /// at the transform's position, so Step counts a renderer as visible only when that single
        /// point lies in a frustum.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // EndOfFrame: OnBecameVisible/OnBecameInvisible when an enabled camera's frustum and culling mask start/stop holding the renderer's position.
        internal static void Step()
        {
            var cams = Object.FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).Select(c => (c.cullingMask, GeometryUtility.CalculateFrustumPlanes(c))).ToArray();
            foreach (var r in Object.FindObjectsOfType<Renderer>(true))
            {
                bool act = r.gameObject.activeInHierarchy, v = act && r.enabled && cams.Any(c => (c.cullingMask & 1 << r.gameObject.layer) != 0 && GeometryUtility.TestPlanesAABB(c.Item2, r.bounds));
                if (v == r.isVisible) continue;
                r.isVisible = v;
                if (act) Engine.Send(r.gameObject, v ? "OnBecameVisible" : "OnBecameInvisible", null, false, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static Color fogColor = Color.gray;
        public static float fogDensity = 0.01f;
    }

    public static class QualitySettings
    {
        public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        internal static int level = 5;
        public static int vSyncCount = 1;
        public static ShadowQuality shadows = ShadowQuality.All;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => PlayerPrefs.SetInt(Key, level = Mathf.Clamp(index, 0, names.Length - 1));
        internal const string Key = "UnityGraphicsQuality"; // Unity's player keeps the level in its prefs for the next start
    }

    public class TerrainData : Object
    {
        public Vector3 size = new Vector3(1000, 600, 1000);
        public float wavingGrassStrength = 0.5f, wavingGrassSpeed = 0.5f, wavingGrassAmount = 0.5f;
        float[,,] maps = { { { 1f } } };
        public int alphamapWidth => maps.GetLength(1);
        public int alphamapHeight => maps.GetLength(0);
        public int alphamapLayers => maps.GetLength(2);
        /// <summary>
        /// Unity rejects a region outside the alphamap. This stub clamps each coordinate to the
        /// edge, so any rectangle is read and border samples repeat.
        /// </summary>
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var r = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++) for (int i = 0; i < width; i++) for (int k = 0; k < alphamapLayers; k++)
                r[j, i, k] = maps[Mathf.Clamp(y + j, 0, alphamapHeight - 1), Mathf.Clamp(x + i, 0, alphamapWidth - 1), k];
            return r;
        }
        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            int h = Mathf.Max(alphamapHeight, y + map.GetLength(0)), w = Mathf.Max(alphamapWidth, x + map.GetLength(1)), l = map.GetLength(2);
            if (h != alphamapHeight || w != alphamapWidth || l != alphamapLayers) maps = new float[h, w, l];
            for (int j = 0; j < map.GetLength(0); j++) for (int i = 0; i < map.GetLength(1); i++) for (int k = 0; k < map.GetLength(2); k++) maps[y + j, x + i, k] = map[j, i, k];
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }
}
