// Stand-in of DOTween's UI shortcut extensions (DG.Tweening) on CanvasGroup, Graphic, Image and RectTransform.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensionsUI
    {
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
            => DOTween.To(() => g.alpha, x => g.alpha = x, endValue, duration).SetTarget(g);
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
            => DOTween.To(() => g.color.a, x => { var c = g.color; c.a = x; g.color = c; }, endValue, duration).SetTarget(g);
        public static Tweener DOFillAmount(this Image i, float endValue, float duration)
            => DOTween.To(() => i.fillAmount, x => i.fillAmount = x, endValue, duration).SetTarget(i);
        /// <summary>
        /// Ignores snapping, here and in DOAnchorPosY; in DOTween, true rounds each value to a
        /// whole number.
        /// </summary>
        public static Tweener DOAnchorPosX(this RectTransform r, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => r.anchoredPosition.x, x => r.anchoredPosition = new Vector2(x, r.anchoredPosition.y), endValue, duration).SetTarget(r);
        public static Tweener DOAnchorPosY(this RectTransform r, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => r.anchoredPosition.y, y => r.anchoredPosition = new Vector2(r.anchoredPosition.x, y), endValue, duration).SetTarget(r);
    }
}
