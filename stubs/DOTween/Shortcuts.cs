// Stands in for the tweening library's shortcut extensions: the DO* methods that tween
// a transform, a rect transform's anchored position, an image's or canvas group's alpha, a text, a
// slider, and DOKill; with the value options they interpolate by.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class Shortcuts
    {
        static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T from = default(T);
            return new Tweener(target, duration, () => from = get(), p => set(lerp(from, end, p)));
        }

        static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration, bool snapping = false)
        {
            return To(target, get, set, end, duration, (a, b, p) => ValueOptions.Snap(a + (b - a) * p, snapping));
        }

        static Tweener Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return To(target, get, set, end, duration, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Vector(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return Vector(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return Float(t, () => t.position.y, y => { Vector3 v = t.position; v.y = y; t.position = v; }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return Vector(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return Float(t, () => t.localPosition.x, x => { Vector3 v = t.localPosition; v.x = x; t.localPosition = v; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Float(t, () => t.localPosition.y, y => { Vector3 v = t.localPosition; v.y = y; t.localPosition = v; }, endValue, duration, snapping);
        }

        // Fast mode: each angle turns the short way round.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            return To(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, ValueOptions.Turn);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            return To(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, ValueOptions.Turn);
        }

        // Adds its rotation step by step, so that it blends with other rotations of the same transform.
        public static Tweener DOBlendableLocalRotateBy(this Transform t, Vector3 byValue, float duration)
        {
            Vector3 turned = Vector3.zero;
            return new Tweener(t, duration, () => turned = Vector3.zero, p =>
            {
                Vector3 step = byValue * p;
                t.localEulerAngles = t.localEulerAngles + (step - turned);
                turned = step;
            });
        }

        // Shakes the local position around where it started: vibrato shakes a second, each turning
        // back within the randomness angle, shrinking to nothing when fadeOut; it ends where it began.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector3 from = Vector3.zero;
            List<Vector3> shakes = new List<Vector3>();
            int count = Math.Max(1, (int)(vibrato * duration));
            return new Tweener(t, duration, () =>
            {
                from = t.localPosition;
                shakes.Clear();
                float angle = UnityEngine.Random.Range(0f, 360f);
                for (int i = 0; i < count; i++)
                {
                    float size = strength * (fadeOut ? 1f - (float)i / count : 1f);
                    shakes.Add(new Vector3((float)Math.Cos(angle * Math.PI / 180) * size, (float)Math.Sin(angle * Math.PI / 180) * size, 0f));
                    angle += 180f + UnityEngine.Random.Range(-randomness, randomness) / 2f;
                }
            }, p =>
            {
                // Each shake offset is held for its whole slice of the time, so the position jumps
                // from offset to offset here, where DOTween's own shake moves smoothly between its
                // offsets.
                Vector3 v = from + (p >= 1f || p <= 0f ? Vector3.zero : shakes[Math.Min((int)(p * count), count - 1)]);
                t.localPosition = new Vector3(ValueOptions.Snap(v.x, snapping), ValueOptions.Snap(v.y, snapping), ValueOptions.Snap(v.z, snapping));
            });
        }

        // Linear path from the current position through each waypoint, at an even speed.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            List<Vector3> points = new List<Vector3>();
            return new Tweener(t, duration, () => { points.Clear(); points.Add(t.position); points.AddRange(path); },
                p => t.position = ValueOptions.AlongPath(points, p));
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
        {
            return Vector(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration)
        {
            return Float(t, () => t.anchoredPosition.x, x => { Vector2 v = t.anchoredPosition; v.x = x; t.anchoredPosition = v; }, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        {
            return Float(t, () => t.anchoredPosition.y, y => { Vector2 v = t.anchoredPosition; v.y = y; t.anchoredPosition = v; }, endValue, duration);
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            return Float(image, () => image.color.a, a => { Color c = image.color; c.a = a; image.color = c; }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup group, float endValue, float duration)
        {
            return Float(group, () => group.alpha, a => group.alpha = a, endValue, duration);
        }

        public static Tweener DOValue(this Slider slider, float endValue, float duration)
        {
            return Float(slider, () => slider.value, v => slider.value = v, endValue, duration);
        }

        // Types the new text in; with richText its tags come whole and only visible characters count.
        public static Tweener DOText(this Text text, string endValue, float duration, bool richText = true)
        {
            return new Tweener(text, duration, () => { }, p => text.text = ValueOptions.Typed(endValue, p, richText));
        }

        // Stops the tweens playing on this transform (completing them first when asked).
        public static void DOKill(this Transform t, bool complete)
        {
            // Returns nothing here, where DOTween's DOKill returns the number of tweens it killed.
            TweenRunner.KillTarget(t, complete);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    internal static class ValueOptions
    {
        internal static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }

        internal static Vector3 Turn(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(a.x + Short(a.x, b.x) * p, a.y + Short(a.y, b.y) * p, a.z + Short(a.z, b.z) * p);
        }

        static float Short(float from, float to)
        {
            float d = ((to - from) % 360f + 360f) % 360f;
            return d > 180f ? d - 360f : d;
        }

        internal static Vector3 AlongPath(List<Vector3> points, float p)
        {
            float total = 0f;
            for (int i = 1; i < points.Count; i++) total += (points[i] - points[i - 1]).magnitude;
            float left = total * p;
            for (int i = 1; i < points.Count; i++)
            {
                float len = (points[i] - points[i - 1]).magnitude;
                if (left <= len || i == points.Count - 1)
                    return points[i - 1] + (points[i] - points[i - 1]) * (len > 0f ? left / len : 1f);
                left -= len;
            }
            return points[points.Count - 1];
        }

        internal static string Typed(string s, float p, bool richText)
        {
            if (s == null) return null;
            int visible = 0, n = 0, j;
            for (int i = 0; i < s.Length; i++) if (Tag(s, i, richText, out j)) i = j; else visible++;
            int shown = (int)Math.Round(visible * Math.Min(Math.Max(p, 0f), 1f));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
                if (Tag(s, i, richText, out j)) { sb.Append(s, i, j - i + 1); i = j; }
                else if (n++ < shown) sb.Append(s[i]);
            return sb.ToString();
        }

        static bool Tag(string s, int i, bool richText, out int end)
        {
            end = richText && s[i] == '<' ? s.IndexOf('>', i) : -1;
            return end > i;
        }
    }
}
