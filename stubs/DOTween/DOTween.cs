// Stand-in for DOTween (DG.Tweening): each tween moves its target over its duration, with its ease,
// delay, loops or path, then runs OnComplete; a tween whose target was destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InQuad, OutQuad, OutSine, InQuint }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public delegate void TweenCallback();

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(Tweener t) { tweens.Add(t); return t; }

        internal static void Tick(float deltaTime)
        {
            foreach (Tweener t in tweens.ToArray())
                if (!t.Tick(deltaTime)) tweens.Remove(t);
        }
    }

    public class Tweener
    {
        readonly UnityEngine.Object target;
        readonly Func<float[]> get;
        readonly Action<float[]> set;
        readonly float duration;
        float[] from, to;
        float delay, elapsed;
        int loops = 1;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;
        internal Vector3[] path;
        internal PathType pathType;
        internal float shake;
        Quaternion shakeFrom;

        internal Tweener(UnityEngine.Object target, Func<float[]> get, Action<float[]> set, object end, float duration)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.duration = duration;
            to = end == null ? null : Values(end, get().Length);
        }

        static float[] Values(object v, int count)
        {
            if (v is Vector3 p) return new[] { p.x, p.y, p.z };
            if (v is Color c) return new[] { c.r, c.g, c.b, c.a };
            float f = Convert.ToSingle(v);
            float[] all = new float[count];
            Array.Fill(all, f);
            return all;
        }

        public Tweener ChangeStartValue(object newStartValue) { from = Values(newStartValue, get().Length); return this; }
        /// <summary>
        /// snapStartValue is ignored here and the start is left as it was; in DOTween, true makes
        /// the current value the new start.
        /// </summary>
        public Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false) { to = Values(newEndValue, get().Length); return this; }
        public Tweener ChangeValues(object newStartValue, object newEndValue) { ChangeStartValue(newStartValue); return ChangeEndValue(newEndValue); }
        public Tweener SetEase(Ease e) { ease = e; return this; }
        /// <summary>
        /// A count of -1 ends this stub's tween on its first tick, since loop &gt;= loops holds at
        /// once; DOTween takes -1 as looping forever.
        /// </summary>
        public Tweener SetLoops(int count) { loops = count; return this; }
        public Tweener SetDelay(float d) { delay = d; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>False once it is done, or its target is gone.</summary>
        internal bool Tick(float deltaTime)
        {
            if (!target) return false;
            if (delay > 0) { delay -= deltaTime; return true; }
            if (from == null)
            {
                from = get();
                if (path != null) path = Prepend(new Vector3(from[0], from[1], from[2]), path);
                if (shake > 0) shakeFrom = ((Transform)target).localRotation;
            }
            elapsed += deltaTime;
            float loop = duration > 0 ? elapsed / duration : 1f;
            bool done = loop >= loops;
            float t = done ? 1f : loop - (float)Math.Floor(loop);
            set(Sample(Eased(t)));
            if (!done) return true;
            if (onComplete != null) onComplete();
            return false;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InQuint: return t * t * t * t * t;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        float[] Sample(float t)
        {
            if (path != null) { Vector3 p = PathPoint(t); return new[] { p.x, p.y, p.z }; }
            if (shake > 0)
            {
                Quaternion q = t >= 1f ? shakeFrom : shakeFrom * Quaternion.Euler(0, 0, UnityEngine.Random.Range(-shake, shake) * (1 - t));
                return new[] { q.x, q.y, q.z, q.w };
            }
            float[] v = new float[from.Length];
            for (int i = 0; i < v.Length; i++) v[i] = from[i] + (to[i] - from[i]) * t;
            return v;
        }

        static Vector3[] Prepend(Vector3 first, Vector3[] rest)
        {
            Vector3[] all = new Vector3[rest.Length + 1];
            all[0] = first;
            rest.CopyTo(all, 1);
            return all;
        }

        /// <summary>Linear: straight segments; CatmullRom: a curve through every point.</summary>
        Vector3 PathPoint(float t)
        {
            int segments = path.Length - 1;
            // Each segment gets an equal share of the time whatever its length, whereas DOTween
            // moves along a path at constant speed.
            float s = t * segments;
            int i = Math.Min((int)s, segments - 1);
            float u = s - i;
            Vector3 p1 = path[i], p2 = path[i + 1];
            if (pathType == PathType.Linear) return Vector3.Lerp(p1, p2, u);
            Vector3 p0 = path[Math.Max(i - 1, 0)], p3 = path[Math.Min(i + 2, segments)];
            return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
        }
    }

    public static class ShortcutExtensions
    {
        static float[] V(Vector3 v) => new[] { v.x, v.y, v.z };
        static Vector3 P(float[] f) => new Vector3(f[0], f[1], f[2]);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Add(new Tweener(t, () => V(t.localScale), v => t.localScale = P(v), endValue, duration));

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Add(new Tweener(t, () => V(t.localPosition), v => t.localPosition = P(v), endValue, duration));

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Add(new Tweener(t, () => V(t.position), v => t.position = P(v), endValue, duration));

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            DOTween.Add(new Tweener(t, () => new[] { t.localPosition.x }, v => t.localPosition = new Vector3(v[0], t.localPosition.y, t.localPosition.z), endValue, duration));

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            DOTween.Add(new Tweener(t, () => new[] { t.localPosition.y }, v => t.localPosition = new Vector3(t.localPosition.x, v[0], t.localPosition.z), endValue, duration));

        /// <summary>From where the object stands, through the points.</summary>
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            Tweener tw = new Tweener(t, () => V(t.localPosition), v => t.localPosition = P(v), null, duration) { path = path, pathType = pathType };
            return DOTween.Add(tw);
        }

        /// <summary>Shakes about the z axis, fading out, and ends at the rotation it began with.</summary>
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            // vibrato, randomness and fadeOut are ignored here: each tick picks a fresh random z
            // angle up to strength, scaled by 1 - t, whereas DOTween's float strength shakes all
            // three axes and fades only when fadeOut is true.
            Tweener tw = new Tweener(t, () => new[] { t.localRotation.x, t.localRotation.y, t.localRotation.z, t.localRotation.w },
                v => t.localRotation = new Quaternion(v[0], v[1], v[2], v[3]), null, duration) { shake = strength };
            return DOTween.Add(tw);
        }

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) =>
            DOTween.Add(new Tweener(r, () => new[] { r.color.r, r.color.g, r.color.b, r.color.a }, v => r.color = new Color(v[0], v[1], v[2], v[3]), endValue, duration));
    }
}
