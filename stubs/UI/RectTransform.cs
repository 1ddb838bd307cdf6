// Stand-in of UnityEngine.RectTransform, Canvas, CanvasGroup, CanvasRenderer, RectTransformUtility, TextGenerator (Unity engine): UI layout values, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    // The rect comes from sizeDelta, anchors and the parent's rect; anchoredPosition is the local position
    // relative to the anchor point, so moving the transform and setting anchoredPosition agree.
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchorMin { get => m_AnchorMin; set { var p = anchoredPosition; m_AnchorMin = value; anchoredPosition = p; } }
        public Vector2 anchorMax { get => m_AnchorMax; set { var p = anchoredPosition; m_AnchorMax = value; anchoredPosition = p; } }
        public Vector2 pivot { get => m_Pivot; set { var p = anchoredPosition; m_Pivot = value; anchoredPosition = p; } }

        Rect ParentRect => parent is RectTransform p ? p.rect : default;
        Vector2 ParentSize => ParentRect.size;
        Vector2 AnchorReference
        {
            get
            {
                Rect r = ParentRect;
                float x = r.xMin + r.width * Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x);
                float y = r.yMin + r.height * Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y);
                return new Vector2(x, y);
            }
        }

        public Vector2 anchoredPosition
        {
            get { Vector3 l = localPosition; return new Vector2(l.x, l.y) - AnchorReference; }
            set { Vector2 r = AnchorReference; localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); Vector3 l = localPosition; localPosition = new Vector3(l.x, l.y, value.z); }
        }

        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize;
                Vector2 size = new Vector2(sizeDelta.x + (m_AnchorMax.x - m_AnchorMin.x) * ps.x, sizeDelta.y + (m_AnchorMax.y - m_AnchorMin.y) * ps.y);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, m_Pivot);
            set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - m_Pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - m_Pivot);
            set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, m_Pivot); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 s = sizeDelta;
            s[i] = size - ParentSize[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = s;
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        /// <summary>
        /// Empty here, since rect is computed on each read; Unity applies pending anchor and layout
        /// changes now.
        /// </summary>
        public void ForceUpdateRectTransforms() { }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public float scaleFactor = 1f, planeDistance = 100f;
        public Camera worldCamera;
        public int sortingOrder;
        public bool overrideSorting, pixelPerfect;
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { Canvas c = this; foreach (var p in GetComponentsInParent<Canvas>()) c = p; return c; } }
        /// <summary>
        /// Empty here; Unity runs any pending layout and canvas rebuilds at once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        /// <summary>
        /// Stored only; Unity multiplies it into the alpha of every graphic under the group.
        /// </summary>
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;

        // Unity's rule for Selectables and raycasts: groups up the hierarchy until one ignores its parents.
        internal static bool Allows(GameObject go, bool raycast)
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!(raycast ? g.blocksRaycasts : g.interactable)) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        public bool cull;
        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Color.a = alpha;
        public float GetAlpha() => m_Color.a;
    }

    public static class RectTransformUtility
    {
        // Screen points are taken as world points of an overlay canvas (camera ignored).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 l = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            localPoint = new Vector2(l.x, l.y);
            // Always true here; Unity returns false when the ray from the screen point misses the
            // rect's plane.
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 p);
            return rect.rect.Contains(p);
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;
    }

    // Filled by Text: four vertices per character of a fixed-width layout.
    public class TextGenerator
    {
        public readonly List<UIVertex> verts = new List<UIVertex>();
        public int vertexCount => verts.Count;
        public int characterCount => verts.Count / 4;
        public int lineCount;
    }
}
