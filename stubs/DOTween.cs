// Stand-in for DOTween (DG.Tweening): tweens that really move transforms, advanced each frame by a
// hidden script kept across scenes. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object id;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal float delay;
        internal bool killed;
        internal bool paused;

        public void Kill() { killed = true; }

        internal abstract bool Involves(Func<Transform, bool> match);

        internal virtual bool TargetGone() { return false; }

        /// <summary>Advances by dt; returns the time left over once complete, else -1.</summary>
        internal abstract float Advance(float dt);

        internal abstract void Rewind();
    }

    public sealed class Tweener : Tween
    {
        internal Transform target;
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Func<Vector3, float, Vector3> value;
        private readonly float duration;
        private float elapsed;
        private bool started;
        private Vector3 from;

        internal Tweener(Transform target, float duration, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, float, Vector3> value)
        {
            this.target = target;
            this.duration = duration;
            this.getter = getter;
            this.setter = setter;
            this.value = value;
        }

        internal override bool Involves(Func<Transform, bool> match) { return match(target); }

        internal override bool TargetGone() { return !target; }

        internal override float Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay)
            {
                return -1;
            }
            if (!started)
            {
                started = true;
                from = getter();
            }
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            float eased = ease == Ease.Linear ? t : ease == Ease.InQuad ? t * t : t * (2 - t);
            setter(value(from, eased));
            return t >= 1 ? elapsed - delay - duration : -1;
        }

        internal override void Rewind()
        {
            elapsed = 0;
            started = false;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> items = new List<Tween>();
        private int index;
        private int completedLoops;

        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            items.Add(tween);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new CallbackTween { callback = callback });
            return this;
        }

        internal override bool Involves(Func<Transform, bool> match) { return items.Any(i => i.Involves(match)); }

        internal override bool TargetGone() { return index < items.Count && items[index].TargetGone(); }

        internal override float Advance(float dt)
        {
            while (true)
            {
                if (killed)
                {
                    return -1;
                }
                if (index >= items.Count)
                {
                    completedLoops++;
                    if (loops >= 0 && completedLoops >= loops)
                    {
                        return dt;
                    }
                    Rewind();
                    return -1;
                }
                dt = items[index].Advance(dt);
                if (dt < 0)
                {
                    return -1;
                }
                index++;
            }
        }

        internal override void Rewind()
        {
            index = 0;
            items.ForEach(i => i.Rewind());
        }
    }

    internal sealed class CallbackTween : Tween
    {
        internal TweenCallback callback;

        internal override bool Involves(Func<Transform, bool> match) { return false; }

        internal override float Advance(float dt)
        {
            callback();
            return dt;
        }

        internal override void Rewind() { }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static GameObject driver;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!driver)
            {
                driver = new GameObject("[DOTween]");
                driver.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(driver);
            }
            tweens.Add(tween);
            return tween;
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static void KillAll()
        {
            tweens.ForEach(t => t.Kill());
            tweens.Clear();
        }

        public static void Clear() { KillAll(); }

        public static void PauseAll() { tweens.ForEach(t => t.paused = true); }

        public static void PlayAll() { tweens.ForEach(t => t.paused = false); }

        public static void Kill(object id) { tweens.Where(t => Equals(t.id, id)).ToList().ForEach(t => t.Kill()); }

        internal static void Update(float dt)
        {
            foreach (Tween tween in tweens.ToList())
            {
                if (tween.TargetGone())
                {
                    tween.Kill();
                }
                if (!tween.killed && !tween.paused && tween.Advance(dt) >= 0)
                {
                    tween.Kill();
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To(Transform target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 end)
        {
            return DOTween.Add(new Tweener(target, duration, getter, setter, (from, t) => from + (end - from) * t));
        }

        private static Tweener Axis(Transform target, int axis, float end, float duration)
        {
            return To(target, duration, () => target.localPosition,
                v => { Vector3 p = target.localPosition; if (axis == 0) p.x = v.x; else if (axis == 1) p.y = v.y; else p.z = v.z; target.localPosition = p; },
                new Vector3(end, end, end));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.position,
                v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0, endValue, 0));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Axis(target, 0, endValue, duration); }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Axis(target, 1, endValue, duration); }
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) { return Axis(target, 2, endValue, duration); }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Vector3, float, Vector3> value = (from, t) => from + (endValue - from) * t;
            if (mode == RotateMode.LocalAxisAdd)
            {
                value = (from, t) => from + endValue * t;
            }
            return DOTween.Add(new Tweener(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, value));
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return DOTween.Add(new Tweener(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v,
                (from, t) => from + punch * (float)(Math.Sin(t * vibrato * Math.PI) * (1 - t))));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            List<Tween> found = DOTween.tweens.Where(t => t.Involves(x => ReferenceEquals(x, target))).ToList();
            found.ForEach(t => t.Kill());
            return found.Count;
        }
    }
}
