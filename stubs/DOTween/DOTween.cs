// Stand-in for the DOTween tweening plug-in: a small working replacement of the tweens the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int startFrame;
        internal bool done;
        internal abstract void Goto(float time);
        internal abstract void Complete(UnityEngine.Object target);
    }

    public class Tweener : Tween
    {
        internal UnityEngine.Object target;
        internal Func<Action<float>> setup;
        Action<float> apply;

        internal override void Goto(float time)
        {
            if ((object)target != null && !target)
            {
                done = true;
                return;
            }
            if (apply == null) apply = setup();
            elapsed = Math.Min(time, duration);
            // Progress goes to the setters unchanged, so every tween in this stub moves linearly.
            // DOTween applies its default ease, OutQuad unless changed, so end values and timing
            // match but the motion curves differ.
            apply(duration > 0 ? elapsed / duration : 1);
            done = elapsed >= duration;
        }

        internal override void Complete(UnityEngine.Object t)
        {
            if ((object)target != t || done) return;
            Goto(duration);
            done = true;
        }
    }

    public class Sequence : Tween
    {
        readonly List<float> at = new List<float>();
        readonly List<Tween> items = new List<Tween>();

        internal override void Goto(float time)
        {
            elapsed = time;
            for (int i = 0; i < items.Count; i++)
                if (!items[i].done && elapsed >= at[i]) items[i].Goto(elapsed - at[i]);
            done = elapsed >= duration;
        }

        internal override void Complete(UnityEngine.Object t)
        {
            foreach (var tw in items) tw.Complete(t);
        }

        public Sequence Append(Tween t)
        {
            Runner.tweens.Remove(t);
            at.Add(duration);
            items.Add(t);
            duration += t.duration;
            return this;
        }

        public Sequence Prepend(Tween t)
        {
            Runner.tweens.Remove(t);
            PrependInterval(t.duration);
            at.Insert(0, 0);
            items.Insert(0, t);
            return this;
        }

        public Sequence AppendInterval(float d)
        {
            duration += d;
            return this;
        }

        public Sequence PrependInterval(float d)
        {
            for (int i = 0; i < at.Count; i++) at[i] += d;
            duration += d;
            return this;
        }

        public Sequence AppendCallback(TweenCallback cb) => Append(Callback(cb));
        public Sequence PrependCallback(TweenCallback cb) => Prepend(Callback(cb));
        static Tweener Callback(TweenCallback cb) => DOTween.Make(null, 0, () => p => cb());
    }

    class Runner : MonoBehaviour
    {
        internal static Runner inst;
        internal static List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (!inst)
            {
                tweens.Clear();
                inst = new GameObject("[DOTween]").AddComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(inst.gameObject);
            }
            t.startFrame = Time.frameCount;
            tweens.Add(t);
        }

        void Update()
        {
            float dt = Time.deltaTime;
            // Each tween steps on its own: one that throws is logged once and killed, the others go on.
            foreach (var t in tweens.ToArray())
                if (!t.done && t.startFrame < Time.frameCount)
                    try { t.Goto(t.elapsed + dt); }
                    catch (Exception e)
                    {
                        Debug.LogWarning("DOTween: a tween was killed after an error: " + e.Message);
                        t.done = true;
                    }
            tweens.RemoveAll(t => t.done);
        }
    }

    public static class DOTween
    {
        internal static Tweener Make(UnityEngine.Object target, float d, Func<Action<float>> setup)
        {
            var t = new Tweener { target = target, duration = d, setup = setup };
            Runner.Add(t);
            return t;
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Runner.Add(s);
            return s;
        }

        public static Tweener To(Func<float> get, Action<float> set, float end, float d) =>
            Make(null, d, () => { float s = get(); return p => set(s + (end - s) * p); });

        public static Tweener To(Func<Vector3> get, Action<Vector3> set, Vector3 end, float d) =>
            Make(null, d, () => { Vector3 s = get(); return p => set(s + (end - s) * p); });
    }

    public static class ShortcutExtensions
    {
        static float R(float v, bool snap) => snap ? (float)Math.Round(v) : v;

        public static Tweener DOFade(this Graphic g, float end, float d) =>
            DOTween.Make(g, d, () =>
            {
                float s = g.color.a;
                return p => { Color c = g.color; c.a = s + (end - s) * p; g.color = c; };
            });

        public static Tweener DOFade(this AudioSource a, float end, float d) =>
            DOTween.Make(a, d, () => { float s = a.volume; return p => a.volume = s + (end - s) * p; });

        public static Tweener DOMove(this Transform t, Vector3 end, float d) =>
            DOTween.Make(t, d, () => { Vector3 s = t.position; return p => t.position = s + (end - s) * p; });

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d) =>
            DOTween.Make(t, d, () => { Vector3 s = t.localPosition; return p => t.localPosition = s + (end - s) * p; });

        public static Tweener DOScale(this Transform t, Vector3 end, float d) =>
            DOTween.Make(t, d, () => { Vector3 s = t.localScale; return p => t.localScale = s + (end - s) * p; });

        public static Tweener DOLocalJump(this Transform t, Vector3 end, float jumpPower, int numJumps, float d, bool snapping) =>
            DOTween.Make(t, d, () =>
            {
                Vector3 s = t.localPosition;
                return p =>
                {
                    float q = p * numJumps % 1f;
                    Vector3 v = s + (end - s) * p;
                    v.y += jumpPower * 4 * q * (1 - q);
                    t.localPosition = new Vector3(R(v.x, snapping), R(v.y, snapping), R(v.z, snapping));
                };
            });

        public static Tweener DOAnchorPos(this RectTransform r, Vector2 end, float d, bool snapping) =>
            DOTween.Make(r, d, () =>
            {
                Vector2 s = r.anchoredPosition;
                return p =>
                {
                    Vector2 v = s + (end - s) * p;
                    r.anchoredPosition = new Vector2(R(v.x, snapping), R(v.y, snapping));
                };
            });

        public static void DOComplete(this Transform t)
        {
            foreach (var tw in Runner.tweens.ToArray()) tw.Complete(t);
            Runner.tweens.RemoveAll(x => x.done);
        }
    }
}
