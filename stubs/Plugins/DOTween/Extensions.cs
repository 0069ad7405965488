// Stand-in for DOTween by Demigiant (not DOTween): the chained settings (SetEase, SetLoops, OnComplete …),
// the sequence builders (Append, Join, Insert …) and the control calls on a tween (Play, Pause, Kill …).
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Holds the chained setters a caller applies before a tween runs. Each returns the same tween
    /// and does nothing when the tween is null or inactive. It also holds the sequence builders,
    /// which place tweens and callbacks at times taken from the sequence's running duration.
    /// TweenExtensions then drives a tween through its Do… methods and reads its state back, giving
    /// zero or false for an inactive tween.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t) where T : Tween { if (Ok(t)) t.autoKill = true; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (Ok(t)) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (Ok(t)) { t.id = id; t.stringId = id as string; } return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (Ok(t)) t.target = target; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (Ok(t) && !t.isSequenced) SetLoopsCore(t, loops, t.loopType); return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (Ok(t) && !t.isSequenced) SetLoopsCore(t, loops, loopType); return t; }
        static void SetLoopsCore(Tween t, int loops, LoopType loopType)
        {
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
        }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (Ok(t)) { t.easeType = ease; t.easeCurve = null; } return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { if (Ok(t)) { t.easeType = ease; t.easeOvershoot = overshoot; t.easeCurve = null; } return t; }
        /// <summary>
        /// The period is ignored in this stub and the amplitude goes into the overshoot, unlike
        /// DOTween, which keeps both for the Elastic and Flash eases.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween { if (Ok(t)) { t.easeType = ease; t.easeOvershoot = amplitude; t.easeCurve = null; } return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { if (Ok(t)) { t.easeType = Ease.INTERNAL_Custom; t.easeCurve = animCurve; } return t; }
        public static T SetRecyclable<T>(this T t) where T : Tween { if (Ok(t)) t.isRecyclable = true; return t; }
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween { if (Ok(t)) t.isRecyclable = recyclable; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (Ok(t)) t.isIndependentUpdate = isIndependentUpdate; return t; }
        /// <summary>
        /// The update type is ignored here, unlike DOTween, which runs the tween in the chosen
        /// normal, late, fixed or manual update.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween => t;
        /// <summary>
        /// Only the independent-update flag is kept; the update type is dropped here, as in the
        /// overload above.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween { if (Ok(t)) t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!Ok(t) || t.isSequenced) return t;
            if (t is Sequence) { t.delay = Math.Max(0, delay); t.delayComplete = t.delay <= 0; return t; }
            t.delay = Math.Max(0, delay);
            t.delayComplete = t.delay <= 0;
            return t;
        }
        public static T SetRelative<T>(this T t) where T : Tween { if (Ok(t) && !t.isFrom) t.isRelative = true; return t; }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { if (Ok(t) && !t.isFrom) t.isRelative = isRelative; return t; }
        /// <summary>
        /// A no-op in this stub, whereas DOTween then reads the duration as a speed in units per
        /// second.
        /// </summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween => t;

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onKill = action; return t; }

        /// <summary>Makes a tweener a FROM tween: the target jumps to the given value and tweens back.</summary>
        public static T From<T>(this T t) where T : Tweener { if (Ok(t) && !t.isSequenced) t.SetFrom(t.isRelative); return t; }
        public static T From<T>(this T t, bool isRelative) where T : Tweener { if (Ok(t) && !t.isSequenced) t.SetFrom(isRelative); return t; }

        // ---- sequences ----
        public static Sequence Append(this Sequence s, Tween t) { if (Ok(s)) s.AddTween(t, s.duration); return s; }
        public static Sequence Prepend(this Sequence s, Tween t)
        {
            if (!Ok(s) || t == null || !t.active || t.isSequenced) return s;
            s.Shift(t.delay + (t.loops < 0 ? t.duration : t.FullDuration));
            s.AddTween(t, 0);
            return s;
        }
        public static Sequence Join(this Sequence s, Tween t) { if (Ok(s)) s.AddTween(t, s.lastTweenInsertTime); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { if (Ok(s)) s.AddTween(t, atPosition); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { if (Ok(s)) s.duration += Math.Max(0, interval); return s; }
        public static Sequence PrependInterval(this Sequence s, float interval) { if (Ok(s)) s.Shift(Math.Max(0, interval)); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { if (Ok(s) && callback != null) s.AddCallback(callback, s.duration); return s; }
        public static Sequence PrependCallback(this Sequence s, TweenCallback callback) { if (Ok(s) && callback != null) s.AddCallback(callback, 0); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { if (Ok(s) && callback != null) s.AddCallback(callback, atPosition); return s; }

        internal static bool Ok(Tween t) => t != null && t.active;
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { if (Ok(t)) t.DoPlay(); return t; }
        public static T Pause<T>(this T t) where T : Tween { if (Ok(t)) t.DoPause(); return t; }
        public static void PlayForward(this Tween t) { if (Ok(t)) { t.isBackwards = false; t.DoPlay(); } }
        public static void PlayBackwards(this Tween t) { if (Ok(t)) { t.isBackwards = true; t.isPlaying = false; t.DoPlay(); } }
        public static void TogglePause(this Tween t) { if (Ok(t)) { if (t.isPlaying) t.DoPause(); else t.DoPlay(); } }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) { if (Ok(t)) t.DoRestart(includeDelay, changeDelayTo); }
        public static void Rewind(this Tween t, bool includeDelay = true) { if (Ok(t)) t.DoRewind(includeDelay); }
        public static void SmoothRewind(this Tween t) { if (Ok(t)) { t.isBackwards = true; t.isPlaying = false; t.DoPlay(); } }
        public static void Complete(this Tween t) { if (Ok(t)) t.DoComplete(); }
        /// <summary>
        /// withCallbacks is ignored here, while DOTween uses it to decide whether a sequence's
        /// internal callbacks fire.
        /// </summary>
        public static void Complete(this Tween t, bool withCallbacks) { if (Ok(t)) t.DoComplete(); }
        public static void Kill(this Tween t, bool complete = false) { if (Ok(t) && !t.isSequenced) t.DoKill(complete); }
        public static void Flip(this Tween t) { if (Ok(t)) t.isBackwards = !t.isBackwards; }
        public static void ForceInit(this Tween t) { if (Ok(t) && !t.startupDone) t.Startup(); }
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!Ok(t)) return;
            t.delayComplete = true;
            t.Goto(to, false);
            if (andPlay) t.DoPlay(); else t.DoPause();
        }

        public static bool IsActive(this Tween t) => t != null && t.active;
        public static bool IsPlaying(this Tween t) => Ok(t) && (t.isPlaying || (t.isSequenced && t.sequenceParent != null && t.sequenceParent.isPlaying));
        public static bool IsComplete(this Tween t) => Ok(t) && t.isComplete;
        public static bool IsBackwards(this Tween t) => Ok(t) && t.isBackwards;
        public static bool IsInitialized(this Tween t) => Ok(t) && t.startupDone;
        public static int CompletedLoops(this Tween t) => Ok(t) ? t.completedLoops : 0;
        public static float Delay(this Tween t) => Ok(t) ? t.delay : 0;
        public static float Duration(this Tween t, bool includeLoops = true) => !Ok(t) ? 0 : includeLoops ? (t.loops < 0 ? float.PositiveInfinity : t.FullDuration) : t.duration;
        public static float Elapsed(this Tween t, bool includeLoops = true) => !Ok(t) ? 0 : includeLoops ? t.FullPosition : t.position;
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
            => !Ok(t) || t.duration <= 0 ? 0 : includeLoops && t.loops > 0 ? t.FullPosition / t.FullDuration : t.position / t.duration;
        public static int Loops(this Tween t) => Ok(t) ? t.loops : 0;

        /// <summary>For coroutines: waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t) => new WaitUntilTween(() => !Ok(t) || t.isComplete);
        public static YieldInstruction WaitForKill(this Tween t) => new WaitUntilTween(() => !Ok(t));

        static bool Ok(Tween t) => t != null && t.active;

        /// <summary>Runs as a nested coroutine: the engine resumes the outer one when the tween is done.</summary>
        sealed class WaitUntilTween : YieldInstruction, System.Collections.IEnumerator
        {
            readonly Func<bool> m_done;
            public WaitUntilTween(Func<bool> done) { m_done = done; }
            public object Current => null;
            public bool MoveNext() => !m_done();
            public void Reset() { }
        }
    }
}
