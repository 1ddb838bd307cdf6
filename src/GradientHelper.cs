/*
 * Blends two Unity gradients into a new one by sampling both at a shared set of key times and
 * interpolating the colours. The three public methods choose whether colour-key times, alpha-key
 * times or both supply those times.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GradientHelper
{
    /// <summary>
    /// Color.Lerp clamps t to the range 0 to 1, so 0 gives a's colours and 1 gives b's.
    /// </summary>
    public static Gradient Lerp(Gradient a, Gradient b, float t)
    {
        return Lerp(a, b, t, false, false);
    }

    public static Gradient LerpIgnoreAlpha(Gradient a, Gradient b, float t)
    {
        return Lerp(a, b, t, true, false);
    }

    public static Gradient LerpIgnoreColor(Gradient a, Gradient b, float t)
    {
        return Lerp(a, b, t, false, true);
    }

    private static Gradient Lerp(Gradient a, Gradient b, float t, bool ignoreAlpha, bool ignoreColor)
    {
        var colorTimes = new List<float>();
        // Times are compared by exact float equality, so nearly equal times are kept as separate
        // entries.
        if (!ignoreColor)
        {
            for (var i = 0; i < a.colorKeys.Length; i++)
            {
                var val = a.colorKeys[i].time;
                if (!colorTimes.Contains(val)) colorTimes.Add(val);
            }

            for (var i = 0; i < b.colorKeys.Length; i++)
            {
                var val = b.colorKeys[i].time;
                if (!colorTimes.Contains(val)) colorTimes.Add(val);
            }
        }

        if (!ignoreAlpha)
        {
            for (var i = 0; i < a.alphaKeys.Length; i++)
            {
                var val = a.alphaKeys[i].time;
                if (!colorTimes.Contains(val)) colorTimes.Add(val);
            }

            for (var i = 0; i < b.alphaKeys.Length; i++)
            {
                var val = b.alphaKeys[i].time;
                if (!colorTimes.Contains(val)) colorTimes.Add(val);
            }
        }

        // A gradient holds at most eight keys: past that, eight of the times, spread from first to last, are kept.
        if (colorTimes.Count > 8)
        {
            colorTimes.Sort();
            var allTimes = colorTimes.ToArray();
            colorTimes.Clear();
            // With ten times, i * 9 / 7 picks indices 0, 1, 2, 3, 5, 6, 7 and 9.
            for (var i = 0; i < 8; i++) colorTimes.Add(allTimes[i * (allTimes.Length - 1) / 7]);
        }

        var colorKeys = new GradientColorKey[colorTimes.Count];
        var alphaKeys = new GradientAlphaKey[colorTimes.Count];
        for (var i = 0; i < colorTimes.Count; i++)
        {
            var key = colorTimes[i];
            // Both gradients are sampled even at times where they have no key. Each time gets a
            // colour key and an alpha key from the same blended colour, even when colour or alpha
            // times were ignored.
            var c = Color.Lerp(a.Evaluate(key), b.Evaluate(key), t);
            colorKeys[i] = new GradientColorKey(c, key);
            alphaKeys[i] = new GradientAlphaKey(c.a, key);
        }

        var l = new Gradient();
        l.SetKeys(colorKeys, alphaKeys);

        return l;
    }
}
