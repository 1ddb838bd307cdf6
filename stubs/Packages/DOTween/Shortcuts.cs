// Stand-in of DOTween's shortcut extensions (DG.Tweening) on Transform and Component.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);

        /// <summary>
        /// snapping is ignored here and in the other moves below. In DOTween, passing true rounds
        /// each tweened value to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.To(() => t.position, x => t.position = x, endValue, duration).SetTarget(t);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, endValue, duration).SetTarget(t);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration).SetTarget(t);
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => DOTween.To(() => t.localScale, x => t.localScale = x, new Vector3(endValue, endValue, endValue), duration).SetTarget(t);

        public static Tweener DOLookAt(this Transform t, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            var tw = new Tweener { duration = duration, target = t };
            Quaternion a = default, b = default;
            tw.startup = () => { a = t.rotation; var d = towards - t.position; b = d == Vector3.zero ? a : Quaternion.LookRotation(d, up ?? Vector3.up); };
            tw.apply = (e, loop) => t.rotation = Quaternion.SlerpUnclamped(a, b, e);
            return DOTween.Add(tw);
        }

        // Random offsets from the start position, vibrato of them a second, shrinking when fadeOut; ends where it began.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var offs = new Vector3[n + 1];
            // Seeded with n, so every shake with the same duration and vibrato repeats the same
            // offsets, and the randomness argument is unused. DOTween draws new random offsets on
            // each call.
            var rnd = new System.Random(n);
            for (int i = 1; i < n; i++)
                offs[i] = new Vector3((float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1).normalized * strength * (fadeOut ? 1 - (float)i / n : 1);
            var tw = new Tweener { duration = duration, target = t };
            Vector3 b = default;
            tw.startup = () => b = t.localPosition;
            tw.apply = (e, loop) => { float k = Mathf.Clamp(e, 0, 1) * n; int i = Math.Min((int)k, n - 1); t.localPosition = b + Vector3.LerpUnclamped(offs[i], offs[i + 1], k - i); };
            return DOTween.Add(tw);
        }

        // Swings the scale towards punch and back, vibrato half-swings, fading to the start scale.
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var tw = new Tweener { duration = duration, target = t };
            Vector3 b = default;
            tw.startup = () => b = t.localScale;
            tw.apply = (e, loop) => { float s = Mathf.Sin(e * Mathf.PI * Math.Max(1, vibrato)) * (1 - e); t.localScale = b + punch * (s < 0 ? s * elasticity : s); };
            return DOTween.Add(tw);
        }
    }
}
