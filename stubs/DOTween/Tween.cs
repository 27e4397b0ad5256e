// Stand-in for DOTween's core: tweens and sequences advanced on the engine's player loop, eased, then completed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only seven eases exist here, while DOTween also has others such as InQuad, InOutSine and the
    /// Bounce eases; Evaluate's default branch computes OutQuad.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InCirc,
        OutCirc,
        OutCubic,
        OutBack,
        OutElastic
    }

    /// <summary>Restart jumps back to the start each loop; Incremental goes on from where the last loop ended.</summary>
    public enum LoopType
    {
        /// <summary>
        /// DOTween's LoopType also has Yoyo, which plays every other loop backwards; this stub has
        /// no back-and-forth looping.
        /// </summary>
        Restart,
        Incremental
    }

    public enum RotateMode
    {
        /// <summary>
        /// DOTween's RotateMode also offers FastBeyond360, WorldAxisAdd and LocalAxisAdd, which
        /// this stub lacks.
        /// </summary>
        Fast
    }

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal int loopIndex;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal bool active = true;
        internal bool playing = true;
        internal bool nested;
        internal bool completed;
        internal float position;
        bool _started;

        protected Tween()
        {
            DOTween.Add(this);
        }

        /// <summary>Length of one loop, without the delay.</summary>
        internal abstract float Duration { get; }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + Duration * loops; }
        }

        /// <summary>Reads the start values; runs when the tween first passes its delay.</summary>
        protected abstract void Startup();

        /// <summary>Sets the targets for a time inside the current loop.</summary>
        protected abstract void Apply(float loopTime);

        /// <summary>Moves to a time counted from the tween's start (delay included).</summary>
        internal void Goto(float time)
        {
            position = time;
            var elapsed = time - delay;
            if (!active || completed || elapsed < 0f) return;
            if (!_started)
            {
                _started = true;
                Startup();
            }
            var duration = Duration;
            var done = loops >= 0 && elapsed >= duration * loops;
            loopIndex = done || duration <= 0f ? Math.Max(loops - 1, 0) : (int)(elapsed / duration);
            Apply(done || duration <= 0f ? duration : elapsed % duration);
            if (onUpdate != null) onUpdate();
            if (!done) return;
            completed = true;
            if (onComplete != null) onComplete();
        }

        internal virtual void DoKill()
        {
            active = false;
        }
    }

    public class Tweener : Tween
    {
        readonly float _duration;
        readonly Func<Action<float>> _startup;
        Action<float> _setter;

        /// <param name="startup">reads the start value and returns the setter for an eased fraction (0 = start, 1 = end)</param>
        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            _duration = duration;
            _startup = startup;
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        protected override void Startup()
        {
            _setter = _startup();
        }

        protected override void Apply(float loopTime)
        {
            var f = _duration > 0f ? DOTween.Evaluate(ease, loopTime / _duration) : 1f;
            _setter(loopType == LoopType.Incremental ? f + loopIndex : f);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> _children = new List<KeyValuePair<float, Tween>>();
        float _duration;

        internal override float Duration
        {
            get { return _duration; }
        }

        public Sequence Append(Tween t)
        {
            return Insert(_duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.nested = true;
            _children.Add(new KeyValuePair<float, Tween>(atPosition, t));
            _duration = Math.Max(_duration, atPosition + t.FullDuration);
            return this;
        }

        protected override void Startup()
        {
        }

        protected override void Apply(float loopTime)
        {
            foreach (var child in _children)
            {
                child.Value.Goto(loopTime - child.Key);
            }
        }

        internal override void DoKill()
        {
            base.DoKill();
            foreach (var child in _children)
            {
                child.Value.DoKill();
            }
        }
    }

    public class TweenParams
    {
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;

        public TweenParams SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public TweenParams SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();
        static DOTweenComponent _runner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween t)
        {
            if (_runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<DOTweenComponent>();
            }
            _tweens.Add(t);
        }

        /// <summary>
        /// DOTween's Kill also takes a flag that completes the tweens before killing them; this one
        /// only kills, so onComplete never runs.
        /// </summary>
        internal static int Kill(object target)
        {
            var count = 0;
            foreach (var t in _tweens.ToArray())
            {
                if (t.active && !t.nested && Equals(t.target, target))
                {
                    t.DoKill();
                    count++;
                }
            }
            return count;
        }

        internal static int Pause(object target)
        {
            var count = 0;
            foreach (var t in _tweens)
            {
                if (t.active && t.playing && !t.nested && Equals(t.target, target))
                {
                    t.playing = false;
                    count++;
                }
            }
            return count;
        }

        /// <summary>Advances every playing top-level tween; killed, completed and nested ones leave the list.</summary>
        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in _tweens.ToArray())
            {
                var targetGone = t.target is UnityEngine.Object unityTarget && unityTarget == null;
                if (t.active && !t.nested && !targetGone && t.playing)
                {
                    try
                    {
                        t.Goto(t.position + (t.isIndependentUpdate ? unscaledDeltaTime : deltaTime));
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        t.DoKill();
                    }
                }
                if (!t.active || t.nested || t.completed || targetGone)
                {
                    if (!t.nested) t.DoKill();
                    _tweens.Remove(t);
                }
            }
        }

        /// <summary>Eased fraction for t in 0..1 (Robert Penner's equations).</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.OutCubic:
                    return (t - 1f) * (t - 1f) * (t - 1f) + 1f;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    return (t - 1f) * (t - 1f) * ((s + 1f) * (t - 1f) + s) + 1f;
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    const float p = 0.3f;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - p / 4f) * (2 * Math.PI) / p)) + 1f;
                default:
                    return -t * (t - 2f);
            }
        }
    }

    /// <summary>Hidden runner that drives DOTween from the player loop.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
