// Replaces DOTween (DG.Tweening), which no registry serves: a small tween engine of its own, driven by
// the engine stand-in's frames, with only the shortcuts and settings that src/ calls.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear, OutBack }

    public enum RotateMode { Fast }

    public delegate void TweenCallback();

    /// <summary>
    /// Starts after its delay, takes its start value then, runs on scaled game time and sets the end value
    /// exactly at its end, then calls OnComplete once. Tweens update in the order they were made; one
    /// whose target is destroyed, or that is killed, stops without OnComplete.
    /// </summary>
    public sealed class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static DOTweenComponent driver;

        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;
        Ease ease;
        TweenCallback onComplete;
        internal int loops = 1;
        internal bool paused;
        bool killed;

        /// <summary>begin reads the start value and gives back what sets the value at a progress of 0..1.</summary>
        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
            if (!driver)
            {
                driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            elapsed = -delay;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public CustomYieldInstruction WaitForCompletion() => new Completion { tween = this };

        sealed class Completion : CustomYieldInstruction
        {
            internal Tween tween;
            public override bool keepWaiting => running.Contains(tween);
        }

        /// <summary>Stops the target's tweens where they are; they leave the list at their next update.</summary>
        internal static int Kill(UnityEngine.Object target)
        {
            List<Tween> tweens = running.FindAll(tween => tween.target == target);
            tweens.ForEach(tween => tween.killed = true);
            return tweens.Count;
        }

        /// <summary>Updates the tweens that were running when the frame began.</summary>
        internal static void UpdateAll(float deltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.Update(deltaTime))
                {
                    running.Remove(tween);
                }
            }
        }

        /// <summary>False once the tween has ended.</summary>
        bool Update(float deltaTime)
        {
            if (target == null || killed) return false;
            if (paused) return true;
            elapsed += deltaTime;
            if (elapsed < 0) return true;
            apply = apply ?? begin();
            if (elapsed < duration - 1e-4f)
            {
                apply(Eased(elapsed / duration));
                return true;
            }
            apply(1);
            if (loops < 0 || --loops > 0)
            {
                elapsed -= duration;
                return true;
            }
            onComplete?.Invoke();
            return false;
        }

        float Eased(float p)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutBack: return (p - 1) * (p - 1) * ((back + 1) * (p - 1) + back) + 1;
                default: return 1 - (1 - p) * (1 - p);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tween To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end) =>
            new Tween(target, duration, () =>
            {
                float start = get();
                return k => set(k == 1 ? end : start + (end - start) * k);
            });

        static Tween To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
            new Tween(target, duration, () =>
            {
                Vector3 start = get();
                return k => set(k == 1 ? end : start + (end - start) * k);
            });

        /// <summary>Goes the short way round each axis.</summary>
        static Tween Turn(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
            new Tween(target, duration, () =>
            {
                Vector3 start = get();
                Vector3 turn = new Vector3(Mathf.DeltaAngle(start.x, end.x), Mathf.DeltaAngle(start.y, end.y), Mathf.DeltaAngle(start.z, end.z));
                return k => set(k == 1 ? end : start + turn * k);
            });

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.position, v => target.position = v, endValue);

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            To(target, duration, () => target.localPosition, v => target.localPosition = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v, endValue);

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration) =>
            To(target, duration, () => target.localPosition.x, x => target.localPosition.x = x, endValue);

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration) =>
            To(target, duration, () => target.localPosition.y, y => target.localPosition.y = y, endValue);

        public static Tween DOLocalMoveZ(this Transform target, float endValue, float duration) =>
            To(target, duration, () => target.localPosition.z, z => target.localPosition.z = z, endValue);

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Turn(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue);

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Turn(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue);

        public static int DOKill(this Component target) => Tween.Kill(target);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localScale, v => target.localScale = v, endValue);

        public static Tween DOScaleY(this Transform target, float endValue, float duration) =>
            To(target, duration, () => target.localScale.y, y => target.localScale.y = y, endValue);

        public static Tween DOFade(this Image target, float endValue, float duration) =>
            To(target, duration, () => target.color.a, a => target.color.a = a, endValue);

        public static Tween DOFillAmount(this Image target, float endValue, float duration) =>
            To(target, duration, () => target.fillAmount, f => target.fillAmount = f, endValue);

        public static Tween DOPitch(this AudioSource target, float endValue, float duration) =>
            To(target, duration, () => target.pitch, p => target.pitch = p, endValue);

        /// <summary>Types endValue in over the duration, in place of the text there.</summary>
        public static Tween DOText(this Text target, string endValue, float duration, bool richTextEnabled = true) =>
            new Tween(target, duration, () => k => target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * Math.Min(k, 1))));
    }

    /// <summary>One preset tween of its own transform to the local rotation endValueV3; loops -1 is endless.</summary>
    public sealed class DOTweenAnimation : MonoBehaviour
    {
        public Vector3 endValueV3;
        public float duration = 1;
        public int loops = 1;
        public bool autoPlay = true;
        Tween tween;

        void Start()
        {
            tween = transform.DOLocalRotate(endValueV3, duration);
            tween.loops = loops;
            tween.paused = !autoPlay;
        }

        public void DOPlay() => tween.paused = false;

        public void DOTogglePause() => tween.paused = !tween.paused;
    }
}

namespace DG.Tweening.Core
{
    /// <summary>Made with the first tween; it updates the tweens each frame.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => Tween.UpdateAll(Time.deltaTime);
    }
}

namespace DG.Tweening.Plugins.Options
{
    // LoadingScene names this namespace; no tween option is modelled.
}
