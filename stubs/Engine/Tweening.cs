// Stand-in for DOTween (DG.Tweening), a tweening library: a small working replacement. Tweens move their values
// every frame in scaled time and stop when killed or when their target is destroyed.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum Ease
    {
        OutQuad,
        InOutSine
    }

    public class Tweener
    {
        readonly UnityEngine.Object target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        readonly bool[] axes;
        readonly float duration;
        Vector3 from, to;
        float delay, elapsed;
        bool relative, started, killed;
        int loops = 1, loopsDone;
        LoopType loopType;
        Ease ease;

        // Only the axes named move; the others keep what the object has.
        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, params bool[] axes)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.axes = axes;
            Engine.perFrame.Add(Tick);
        }

        public Tweener SetRelative(bool isRelative = true)
        {
            relative = isRelative;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public void Kill() => killed = true;

        bool Tick()
        {
            if (killed || target == null) return false;
            float dt = Time.deltaTime;
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return true;
                dt = -delay;
                delay = 0f;
            }
            if (!started)
            {
                started = true;
                from = getter();
                to = relative ? from + endValue : endValue;
            }
            elapsed += dt;
            float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
            if (loopType == LoopType.Yoyo && loopsDone % 2 == 1) t = 1f - t;
            // Only two curves exist here: InOutSine takes half a cosine, and every other ease,
            // OutQuad included, takes the quadratic ease-out, which DOTween also uses by default.
            t = ease == Ease.InOutSine ? (1f - MathF.Cos(MathF.PI * t)) / 2f : 1f - (1f - t) * (1f - t);
            Vector3 now = getter(), value = Vector3.Lerp(from, to, t);
            setter(new Vector3(axes[0] ? value.x : now.x, axes[1] ? value.y : now.y, axes[2] ? value.z : now.z));
            if (elapsed < duration) return true;
            elapsed -= duration;
            loopsDone++;
            return loops < 0 || loopsDone < loops;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, () => target.position, v => target.position = v, endValue, duration, true, true, true);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            new Tweener(target, () => target.position, v => target.position = v, new Vector3(endValue, 0f, 0f), duration, true, false, false);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            new Tweener(target, () => target.position, v => target.position = v, new Vector3(0f, endValue, 0f), duration, false, true, false);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new Tweener(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, true, true, true);

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) =>
            new Tweener(target, () => new Vector3(target.orthographicSize, 0f, 0f), v => target.orthographicSize = v.x, new Vector3(endValue, 0f, 0f), duration, true, false, false);
    }
}
