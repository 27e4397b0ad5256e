// Stand-in for DOTween's shortcut, settings and control extension methods.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random _random = new System.Random();

        static Vector3 Lerp(Vector3 from, Vector3 to, float f)
        {
            return from + (to - from) * f;
        }

        static float Lerp(float from, float to, float f)
        {
            return from + (to - from) * f;
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.localScale;
                return f => target.localScale = Lerp(start, endValue, f);
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.localScale.y;
                return f =>
                {
                    var v = target.localScale;
                    v.y = Lerp(start, endValue, f);
                    target.localScale = v;
                };
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.position;
                return f => target.position = Lerp(start, endValue, f);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.position.y;
                return f =>
                {
                    var v = target.position;
                    v.y = Lerp(start, endValue, f);
                    target.position = v;
                };
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.localPosition;
                return f => target.localPosition = Lerp(start, endValue, f);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 1, endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 2, endValue, duration);
        }

        static Tweener LocalMoveAxis(Transform target, int axis, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.localPosition;
                return f =>
                {
                    var v = target.localPosition;
                    var value = Lerp(axis == 0 ? start.x : axis == 1 ? start.y : start.z, endValue, f);
                    if (axis == 0) v.x = value;
                    else if (axis == 1) v.y = value;
                    else v.z = value;
                    target.localPosition = v;
                };
            });
        }

        /// <summary>Fast mode: the shortest way to the end rotation; incremental loops turn on the same way.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // mode is ignored, so every mode behaves like Fast. In DOTween, FastBeyond360 can turn
            // past 360 degrees, and the Add modes add to the current rotation.
            var end = Quaternion.Euler(endValue);
            return new Tweener(target, duration, () =>
            {
                var start = target.rotation;
                return f => target.rotation = Quaternion.SlerpUnclamped(start, end, f);
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // mode is ignored here as well, unlike in DOTween.
            return target.DOLocalRotateQuaternion(Quaternion.Euler(endValue), duration);
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.localRotation;
                return f => target.localRotation = Quaternion.Slerp(start, endValue, f);
            });
        }

        /// <summary>
        /// Shakes the local position around where it started, vibrato times per second with a
        /// strength that fades out, and settles back on the start.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            var t = new Tweener(target, duration, () =>
            {
                var start = target.localPosition;
                var step = -1;
                return f =>
                {
                    var k = (int)(f * duration * vibrato);
                    if (f >= 1f)
                    {
                        target.localPosition = start;
                    }
                    else if (k != step)
                    {
                        step = k;
                        var angle = (_random.NextDouble() * 2 - 1) * randomness * Math.PI / 180 + k * Math.PI;
                        var power = strength * (1f - f);
                        target.localPosition = start + new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0f) * power;
                    }
                };
            });
            t.ease = Ease.Linear;
            return t;
        }

        /// <summary>Moves to endValue in numJumps arcs of height jumpPower (at least one).</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
        {
            if (numJumps < 1) numJumps = 1;
            var jump = new Tweener(target, duration, () =>
            {
                var start = target.position;
                return f =>
                {
                    var arc = f * numJumps % 1f;
                    var v = Lerp(start, endValue, f);
                    if (f < 1f) v.y += jumpPower * 4f * arc * (1f - arc);
                    if (snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
                    target.position = v;
                };
            });
            jump.ease = Ease.Linear;
            var s = DOTween.Sequence().Append(jump);
            s.target = target;
            return s;
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.alpha;
                return f => target.alpha = Lerp(start, endValue, f);
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.anchoredPosition.x;
                return f =>
                {
                    var v = target.anchoredPosition;
                    v.x = Lerp(start, endValue, f);
                    target.anchoredPosition = v;
                };
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.anchoredPosition.y;
                return f =>
                {
                    var v = target.anchoredPosition;
                    v.y = Lerp(start, endValue, f);
                    target.anchoredPosition = v;
                };
            });
        }

        /// <summary>Pauses the tweens of this target; returns how many.</summary>
        public static int DOPause(this Component target)
        {
            return DOTween.Pause(target);
        }

        /// <summary>Kills the tweens of this target; returns how many.</summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>True: runs on unscaled time, ignoring Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
        {
            // This stub copies only the loops, loop type and ease. DOTween's SetAs also takes the
            // id, delay, update type and callbacks from the params.
            t.loops = tweenParams.loops;
            t.loopType = tweenParams.loopType;
            t.ease = tweenParams.ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween for good; complete first moves it to its end (callbacks included).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete && t.active && !float.IsInfinity(t.FullDuration)) t.Goto(t.FullDuration);
            t.DoKill();
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        public static bool IsActive(this Tween t)
        {
            return t.active;
        }
    }
}
