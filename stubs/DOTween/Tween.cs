// Stands in for the tweening library's core: tweens, sequences, eases, loops,
// callbacks, and their playback on the engine's frame loop through a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutQuad /* a tweener's default */, InQuad, InOutQuad, InOutCubic, InQuart, OutQuart, InSine, OutSine, InCirc, InOutCirc, InBack, OutBack, OutBounce }
    public enum LoopType { Restart }
    public enum RotateMode { Fast }
    public enum PathType { Linear }
    public enum PathMode { Full3D }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    public abstract class Tween
    {
        internal float duration, delay;
        internal int loops = 1;
        internal bool unscaled, killed, done;
        internal double time;
        internal int loop;
        internal Sequence parent;
        internal TweenCallback onComplete;

        internal Tween() { TweenRunner.Add(this); }

        // Whole length: delay plus every loop (infinite for endless loops).
        internal double Span { get { return loops < 0 ? double.PositiveInfinity : delay + (double)duration * loops; } }

        // Moves forward to time t (delay included), playing through each loop it crosses.
        internal void Goto(double t)
        {
            if (killed || done) return;
            time = t;
            if (t < delay) return;
            double d = t - delay;
            if (duration <= 0 || (loops >= 0 && d >= (double)duration * loops))
            {
                for (; duration > 0 && loop < loops - 1; loop++) { Render(duration); if (killed) return; Rewind(); }
                Render(duration);
                if (killed) return;
                done = true;
                if (onComplete != null) onComplete();
                if (parent == null) killed = true;
                return;
            }
            int l = (int)(d / duration);
            for (; loop < l; loop++) { Render(duration); if (killed) return; Rewind(); }
            Render((float)Math.Max(0, d - (double)l * duration));
        }

        internal void Reset() { Rewind(); time = 0; loop = 0; done = false; }

        internal void KillChain() { for (Tween t = this; t != null; t = t.parent) t.killed = true; }

        internal abstract void Render(float position);
        internal abstract void Rewind();
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Action start;
        readonly Action<float> apply;
        internal Ease ease = Ease.OutQuad;
        bool started;

        internal Tweener(UnityEngine.Object target, float duration, Action start, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.start = start; this.apply = apply;
        }

        internal bool Targets(UnityEngine.Object o) { return !killed && parent == null && (object)target == o; }

        internal override void Render(float position)
        {
            if (target == null) { KillChain(); return; }
            if (!started) { started = true; start(); }
            apply(duration > 0 ? Eval(ease, position / duration) : 1f);
        }

        internal override void Rewind() { if (started && target != null) apply(0f); }

        static float Eval(Ease e, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (e)
            {
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.InOutCirc:
                    return t < 0.5f ? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f
                                    : ((float)Math.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
                case Ease.OutBounce:
                    const float n = 7.5625f, b = 2.75f;
                    if (t < 1f / b) return n * t * t;
                    if (t < 2f / b) { t -= 1.5f / b; return n * t * t + 0.75f; }
                    if (t < 2.5f / b) { t -= 2.25f / b; return n * t * t + 0.9375f; }
                    t -= 2.625f / b; return n * t * t + 0.984375f;
                default: return t * (2f - t);
            }
        }
    }

    public class Sequence : Tween
    {
        sealed class Item { internal float at; internal Tween tween; internal TweenCallback callback; internal bool fired; }

        readonly List<Item> items = new List<Item>();
        float last;

        internal Sequence() { }

        Sequence Add(float at, Tween t, TweenCallback callback)
        {
            if (t != null) t.parent = this;
            items.Insert(items.FindLastIndex(x => x.at <= at) + 1, new Item { at = at, tween = t, callback = callback });
            last = at;
            duration = Math.Max(duration, at + (t == null ? 0f : (float)t.Span));
            return this;
        }

        public Sequence Append(Tween t) { return Add(duration, t, null); }
        public Sequence Join(Tween t) { return Add(last, t, null); }
        public Sequence Insert(float atPosition, Tween t) { return Add(atPosition, t, null); }
        public Sequence AppendCallback(TweenCallback callback) { return Add(duration, null, callback); }
        public Sequence InsertCallback(float atPosition, TweenCallback callback) { return Add(atPosition, null, callback); }
        public Sequence AppendInterval(float interval) { last = duration; duration += interval; return this; }

        internal override void Render(float position)
        {
            for (int i = 0; i < items.Count && items[i].at <= position; i++)
            {
                Item it = items[i];
                if (it.callback != null) { if (!it.fired) { it.fired = true; it.callback(); } }
                else it.tween.Goto(Math.Min(position - it.at, it.tween.Span));
                if (killed) return;
            }
        }

        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].fired = false;
                if (items[i].tween != null) items[i].tween.Reset();
            }
        }
    }

    // Settings and controls, callable on any tween (Kill and Complete are safe on a null tween).
    public static class TweenSettings
    {
        /// <summary>
        /// Only tweeners take an ease in this stub, so a Sequence cannot be given one, whereas
        /// DOTween's SetEase accepts any tween.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        // Jumps to the end, firing what lies on the way; no effect on endless loops or nested tweens.
        public static void Complete(this Tween t)
        {
            if (t == null || t.killed || t.parent != null || t.loops < 0) return;
            t.Goto(t.Span);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Complete();
            t.killed = true;
        }
    }

    // The hidden object whose Update advances every live tween.
    sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        static readonly List<Tween> live = new List<Tween>();

        // A runner that is gone (destroyed, or the world reset) takes its tweens with it.
        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                foreach (Tween old in live) old.killed = true;
                live.Clear();
                GameObject go = new GameObject("[Tweens]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
                // Tweens advance ahead of the behaviours' Update, whenever the runner was made.
                Engine.behaviours.Remove(runner);
                Engine.behaviours.Insert(0, runner);
            }
            live.Add(t);
        }

        internal static void KillTarget(UnityEngine.Object target, bool complete)
        {
            foreach (Tween t in live.ToArray())
                if (t is Tweener tw && tw.Targets(target)) t.Kill(complete);
        }

        void Update()
        {
            foreach (Tween t in live.ToArray())
            {
                if (t.killed || t.parent != null) continue;
                try { t.Goto(t.time + (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)); }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogError("Tween stopped: " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
                }
            }
            live.RemoveAll(t => t.killed || t.parent != null);
        }
    }
}
