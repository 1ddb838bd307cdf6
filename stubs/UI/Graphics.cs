// Stand-in of UnityEngine.UI graphics (Unity UI): Graphic, Image, RawImage, Text, effects, masks; values kept, nothing drawn.
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual Material material { get; set; }
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
        /// <summary>
        /// Always -1 here; Unity reports the CanvasRenderer's draw depth, which is -1 only until
        /// the graphic is drawn.
        /// </summary>
        public int depth => -1;
        /// <summary>
        /// Each of these is empty here; in Unity the dirty calls queue a canvas rebuild of
        /// geometry, material or layout.
        /// </summary>
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetLayoutDirty() { }
        /// <summary>
        /// Does nothing here; Unity's Image and RawImage resize the rect to the sprite's or
        /// texture's pixel size.
        /// </summary>
        public virtual void SetNativeSize() { }

        // Like Unity, cross-fades act on the CanvasRenderer's color, not on Graphic.color.
        Coroutine m_Fade;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color c = canvasRenderer.GetColor();
            c.a = alpha;
            Fade(c, duration, ignoreTimeScale);
        }
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            Color c = canvasRenderer.GetColor();
            if (useRGB) { c.r = targetColor.r; c.g = targetColor.g; c.b = targetColor.b; }
            if (useAlpha) c.a = targetColor.a;
            Fade(c, duration, ignoreTimeScale);
        }
        void Fade(Color to, float duration, bool unscaled)
        {
            if (m_Fade != null) StopCoroutine(m_Fade);
            m_Fade = null;
            if (duration <= 0f || !isActiveAndEnabled) canvasRenderer.SetColor(to);
            else m_Fade = StartCoroutine(FadeRoutine(canvasRenderer.GetColor(), to, duration, unscaled));
        }
        IEnumerator FadeRoutine(Color from, Color to, float duration, bool unscaled)
        {
            for (float t = 0f; t < duration;)
            {
                t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasRenderer.SetColor(Color.Lerp(from, to, t / duration));
                yield return null;
            }
            m_Fade = null;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        [SerializeField] Sprite m_Sprite;
        Sprite m_OverrideSprite;
        float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
        public Type type;
        public FillMethod fillMethod = FillMethod.Radial360;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public bool fillClockwise = true, fillCenter = true, preserveAspect;
        public int fillOrigin;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font;
        public int fontSize = 14;
        public float lineSpacing = 1f;
        public bool supportRichText = true, resizeTextForBestFit;

        // A plain fixed-width metric: a character is half the font size wide, a line 1.15 font sizes high;
        // lines wrap at the rect's width.
        float CharWidth => fontSize * 0.5f;
        float LineHeight => fontSize * 1.15f * lineSpacing;
        string Visible => supportRichText ? Regex.Replace(m_Text, "<[^>]*>", "") : m_Text;
        public virtual float preferredWidth { get { float w = 0f; foreach (var l in Visible.Split('\n')) w = Mathf.Max(w, l.Length * CharWidth); return w; } }
        public virtual float preferredHeight
        {
            get
            {
                float width = rectTransform ? rectTransform.rect.width : 0f;
                int perLine = width > 0f ? Mathf.Max(1, (int)(width / CharWidth)) : int.MaxValue;
                int lines = 0;
                foreach (var l in Visible.Split('\n')) lines += Mathf.Max(1, (l.Length + perLine - 1) / perLine);
                return lines * LineHeight;
            }
        }

        /// <summary>
        /// Builds a new generator on each read; Unity returns one cached object that is refilled
        /// when the text is rebuilt.
        /// </summary>
        public TextGenerator cachedTextGenerator
        {
            get
            {
                var g = new TextGenerator();
                Rect r = rectTransform ? rectTransform.rect : default;
                float x = r.xMin, y = r.yMax, w = CharWidth, h = LineHeight;
                g.lineCount = 1;
                foreach (char ch in m_Text)
                {
                    if (ch != '\n' && r.width > 0f && x + w > r.xMax + 0.01f && x > r.xMin) { x = r.xMin; y -= h; g.lineCount++; }
                    foreach (var p in new[] { new Vector3(x, y), new Vector3(x + w, y), new Vector3(x + w, y - h), new Vector3(x, y - h) })
                        g.verts.Add(new UIVertex { position = p, color = Color.white });
                    if (ch == '\n') { x = r.xMin; y -= h; g.lineCount++; } else x += w;
                }
                return g;
            }
        }
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
        public bool useGraphicAlpha = true;
    }
    public class Outline : Shadow { }
    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
    public class RectMask2D : UIBehaviour { }
}
