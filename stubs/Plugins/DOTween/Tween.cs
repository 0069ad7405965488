// Stand-in for DOTween by Demigiant (not DOTween): Tween, Tweener and Sequence, advanced once a frame by the
// headless engine's frame loop (Engine.LateFrame). A tween reaches its end value at its duration (eased),
// and fires OnStart, OnPlay, OnUpdate, OnStepComplete, OnComplete and OnKill in that order.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tween keeps a timeline position as completed loops plus a position inside the current loop.
    /// Advance spends the delay, runs Startup and the start and play callbacks, then calls Goto.
    /// Goto clamps the position, marks completion, has the subclass apply values through ApplyAt,
    /// and then fires the update, step and complete callbacks. TweenerCore reads its start value at
    /// startup, or in SetFrom, and interpolates for each loop, with Yoyo reversing odd loops and
    /// Incremental offsetting by the change value. A Sequence takes over the tweens inserted into
    /// it: their own control methods then return early, and its ApplyAt drives them through Goto
    /// while firing the callbacks whose time falls inside the span it crossed. Killing a sequence
    /// kills its parts too.
    /// </summary>
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum TweenType { Tweener, Sequence, Callback }
    public enum AutoPlay { None, AutoPlaySequences, AutoPlayTweeners, All }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

    public abstract class Tween
    {
        public object target;
        public object id;
        public string stringId;
        public float timeScale = 1;
        public bool isBackwards;
        public TweenCallback onStart, onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;

        internal float duration, delay, elapsedDelay;
        internal bool delayComplete = true;
        internal int loops = 1;
        internal LoopType loopType = DOTween.defaultLoopType;
        internal Ease easeType = DOTween.defaultEaseType;
        internal AnimationCurve easeCurve;
        internal float easeOvershoot = 1.70158f;
        internal bool isRelative, isFrom, autoKill = DOTween.defaultAutoKill, isIndependentUpdate, isRecyclable;
        internal bool active = true, isPlaying, startupDone, playedOnce, isComplete;
        internal bool isSequenced;
        internal Sequence sequenceParent;
        internal float sequencedPosition;
        internal float position;
        internal int completedLoops;
        internal int createdFrame;
        bool m_playPending;

        public abstract TweenType tweenType { get; }

        /// <summary>Duration of every loop (infinite loops: +∞).</summary>
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal float FullPosition => completedLoops * duration + position;

        /// <summary>Reads start values; false if the target is gone (the tween is then killed).</summary>
        internal virtual bool Startup() { startupDone = true; return true; }
        /// <summary>Sets the target to the state at this point (loop index and position within the loop).</summary>
        internal abstract void ApplyAt(int prevLoop, float prevPos, int loop, float pos, bool silent);

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        // ---- time ----
        /// <summary>One frame of play: the delay first, then the position, callbacks in order.</summary>
        internal void Advance(float dt)
        {
            if (!active || !isPlaying || isSequenced) return;
            dt *= timeScale;
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
                delayComplete = true;
            }
            if (!startupDone && !Startup()) { DoKill(false); return; }
            if (!playedOnce)
            {
                playedOnce = true;
                onStart?.Invoke();
                if (!active) return;
            }
            if (m_playPending)
            {
                m_playPending = false;
                onPlay?.Invoke();
                if (!active) return;
            }
            float to = isBackwards ? FullPosition - dt : FullPosition + dt;
            if (isBackwards && to <= 0)
            {
                Goto(0, false);
                if (!active) return;
                isPlaying = false;
                onRewind?.Invoke();
                return;
            }
            Goto(to, false);
            if (active && isComplete && !isBackwards)
            {
                isPlaying = false;
                if (autoKill) DoKill(false);
            }
        }

        /// <summary>Moves to a position (delay excluded) and applies the values; callbacks unless silent.</summary>
        internal void Goto(float to, bool silent)
        {
            if (!active) return;
            if (!startupDone && !Startup()) { DoKill(false); return; }
            int prevLoop = completedLoops; float prevPos = position; bool wasComplete = isComplete;
            to = Math.Max(0, to);
            int loop; float pos; bool complete;
            if (duration <= 0)
            {
                complete = true; loop = Math.Max(loops, 1); pos = 0;
            }
            else if (loops >= 0 && to >= FullDuration)
            {
                complete = true; loop = loops; pos = duration;
            }
            else
            {
                complete = false;
                loop = (int)Math.Floor(to / duration);
                pos = to - loop * duration;
                if (pos < 0) pos = 0;
            }
            completedLoops = complete ? Math.Max(loops, 1) : loop;
            position = pos;
            isComplete = complete;
            ApplyAt(prevLoop, prevPos, completedLoops, position, silent);
            if (silent || !active) return;
            onUpdate?.Invoke();
            if (!active) return;
            // This stub fires OnStepComplete at most eight times per move, while DOTween calls it
            // once for each loop completed in the step.
            int steps = Math.Min(completedLoops - prevLoop, 8);
            for (int i = 0; i < steps && active; i++) onStepComplete?.Invoke();
            if (complete && !wasComplete && active) onComplete?.Invoke();
        }

        /// <summary>The loop whose values show (at the very end: the last loop at its end) and t in 0..1.</summary>
        internal void LoopAndTime(int loop, float pos, out int effLoop, out float t)
        {
            if (duration <= 0) { effLoop = Math.Max(loop - 1, 0); t = 1; return; }
            if (pos >= duration && loop > 0 && isComplete) { effLoop = loop - 1; t = 1; return; }
            effLoop = loop;
            t = Mathf.Clamp01(pos / duration);
        }

        // ---- control ----
        internal void DoPlay()
        {
            if (!active || isSequenced) return;
            if (isComplete && !isBackwards) return;   // a finished tween plays again only after Restart/Rewind
            if (!isPlaying) { isPlaying = true; m_playPending = true; }
        }

        internal void DoPause()
        {
            if (!active || isSequenced || !isPlaying) return;
            isPlaying = false;
            onPause?.Invoke();
        }

        internal void DoRewind(bool includeDelay)
        {
            if (!active || isSequenced) return;
            bool wasPlaying = isPlaying;
            isPlaying = false;
            if (includeDelay && delay > 0) { elapsedDelay = 0; delayComplete = false; }
            if (FullPosition > 0 || !startupDone || isComplete)
            {
                Goto(0, true);
                isComplete = false;
                if (wasPlaying) onPause?.Invoke();
                onRewind?.Invoke();
            }
        }

        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (!active || isSequenced) return;
            isBackwards = false;
            if (changeDelayTo >= 0) delay = changeDelayTo;
            DoRewind(includeDelay);
            isComplete = false;
            isPlaying = true;
            m_playPending = true;
        }

        /// <summary>Jumps to the end (an endless tween to the end of the loop that shows the end value).</summary>
        internal void DoComplete()
        {
            if (!active || isSequenced) return;
            if (!startupDone && !Startup()) { DoKill(false); return; }
            float end;
            if (loops >= 0) end = FullDuration;
            else
            {
                int next = completedLoops + 1;
                if (loopType == LoopType.Yoyo && next % 2 == 0) next++;
                end = next * duration;
                loops = next;   // the tween now ends there
            }
            delayComplete = true;
            Goto(end, false);
            isPlaying = false;
            if (active && autoKill) DoKill(false);
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete && !isSequenced) { bool ak = autoKill; autoKill = false; DoComplete(); autoKill = ak; }
            if (!active) return;
            active = false;
            isPlaying = false;
            onKill?.Invoke();
            (this as Sequence)?.KillParts();
        }

        internal bool Matches(object targetOrId)
        {
            if (targetOrId == null) return false;
            if (targetOrId is UnityEngine.Object) return ReferenceEquals(target, targetOrId) || ReferenceEquals(id, targetOrId);
            return targetOrId.Equals(target) || targetOrId.Equals(id) || (targetOrId is string s && s == stringId);
        }

        internal bool HasId(object wantedId)
        {
            if (wantedId == null) return false;
            return wantedId.Equals(id) || (wantedId is string s && s == stringId);
        }
    }

    /// <summary>A tween that changes one value of its target.</summary>
    public abstract class Tweener : Tween
    {
        public override TweenType tweenType => TweenType.Tweener;
        internal abstract void SetFrom(bool relative);
    }

    /// <summary>A tweener over a value of type T, read and written through a getter and a setter.</summary>
    public sealed class TweenerCore<T> : Tweener
    {
        internal readonly Func<T> getter;
        internal readonly Action<T> setter;
        internal readonly Func<T, T, float, T> lerp;     // unclamped
        internal readonly Func<T, T, T> add, sub;
        internal T endInput, startValue, endValue, changeValue;
        /// <summary>Set for shakes and punches: the value at eased time t from the start value.</summary>
        internal Func<T, float, T> custom;
        /// <summary>Called at startup before the start value is read (rotations keep their start here).</summary>
        internal Action onStartup;
        internal Func<T, T, T> adjustEnd;               // e.g. shortest rotation

        internal TweenerCore(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> sub)
        {
            this.getter = getter; this.setter = setter; this.lerp = lerp; this.add = add; this.sub = sub;
            endInput = endValue;
            this.duration = Math.Max(0, duration);
        }

        internal override bool Startup()
        {
            if (TargetDestroyed) return false;
            startupDone = true;
            if (isFrom) return true;
            onStartup?.Invoke();
            startValue = getter();
            var end = isRelative ? add(startValue, endInput) : endInput;
            endValue = adjustEnd != null ? adjustEnd(startValue, end) : end;
            changeValue = sub(endValue, startValue);
            return true;
        }

        /// <summary>From(): the target jumps to the given value now and tweens back to where it was.</summary>
        internal override void SetFrom(bool relative)
        {
            if (TargetDestroyed) return;
            onStartup?.Invoke();
            var current = getter();
            var from = relative ? add(current, endInput) : endInput;
            startValue = from;
            endValue = current;
            changeValue = sub(endValue, startValue);
            isFrom = true;
            startupDone = true;
            setter(from);
        }

        internal override void ApplyAt(int prevLoop, float prevPos, int loop, float pos, bool silent)
        {
            // This stub kills the tween silently whenever its target is destroyed, while DOTween
            // does this only with safe mode on (its default) and otherwise lets the error surface.
            if (TargetDestroyed) { DoKill(false); return; }
            LoopAndTime(loop, pos, out int effLoop, out float t);
            if (loopType == LoopType.Yoyo && effLoop % 2 == 1) t = 1 - t;
            float e = Easing.Evaluate(this, t);
            var s = startValue; var en = endValue;
            if (loopType == LoopType.Incremental && effLoop > 0)
            {
                var off = default(T);
                for (int i = 0; i < effLoop; i++) off = i == 0 ? changeValue : add(off, changeValue);
                s = add(s, off); en = add(en, off);
            }
            setter(custom != null ? custom(s, e) : lerp(s, en, e));
        }
    }

    /// <summary>Tweens and callbacks placed on one timeline, played in time order.</summary>
    public sealed class Sequence : Tween
    {
        internal sealed class Item { public float at; public Tween tween; public TweenCallback callback; public int order; }
        internal readonly List<Item> items = new List<Item>();
        internal float lastTweenInsertTime;
        int m_order;

        public override TweenType tweenType => TweenType.Sequence;

        internal Sequence() { easeType = Ease.Linear; }

        internal void AddTween(Tween t, float at)
        {
            if (t == null || !t.active || t.isSequenced) return;
            at += t.delay;
            t.isSequenced = true;
            t.sequenceParent = this;
            t.isPlaying = false;
            t.autoKill = false;
            if (t.loops < 0) t.loops = 1;
            t.delay = t.elapsedDelay = 0;
            t.delayComplete = true;
            t.sequencedPosition = at;
            lastTweenInsertTime = at;
            items.Add(new Item { at = at, tween = t, order = m_order++ });
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal void AddCallback(TweenCallback cb, float at)
        {
            items.Add(new Item { at = at, callback = cb, order = m_order++ });
            duration = Math.Max(duration, at);
        }

        internal void Shift(float by)
        {
            foreach (var i in items) { i.at += by; if (i.tween != null) i.tween.sequencedPosition = i.at; }
            duration += by;
        }

        IEnumerable<Item> Ordered => items.OrderBy(i => i.at).ThenBy(i => i.order);

        bool Reversed(int loop) => loopType == LoopType.Yoyo && loop % 2 == 1;

        internal override void ApplyAt(int prevLoop, float prevPos, int loop, float pos, bool silent)
        {
            LoopAndTime(loop, pos, out int effLoop, out float t);
            float target = Reversed(effLoop) ? (1 - t) * duration : t * duration;
            int prevEff = prevLoop; float prevT = duration > 0 ? Mathf.Clamp01(prevPos / duration) : 0;
            if (prevPos >= duration && prevLoop > 0) { prevEff = prevLoop - 1; prevT = 1; }
            float cur = Reversed(prevEff) ? (1 - prevT) * duration : prevT * duration;

            if (effLoop < prevEff || (effLoop == prevEff && FullPositionOf(loop, pos) < FullPositionOf(prevLoop, prevPos) && !Reversed(effLoop)))
            {
                // going back (rewind): every part back to its start, silently
                foreach (var i in Ordered.Reverse()) if (i.tween != null && i.tween.startupDone) i.tween.Goto(0, true);
                m_zeroDone = false;
                if (target > 0) Run(0, target, true);
                return;
            }
            while (prevEff < effLoop)
            {
                Run(cur, Reversed(prevEff) ? 0 : duration, silent);
                prevEff++;
                if (loopType == LoopType.Restart || loopType == LoopType.Incremental)
                {
                    foreach (var i in Ordered.Reverse()) if (i.tween != null && i.tween.startupDone) i.tween.Goto(0, true);
                    cur = 0;
                    m_zeroDone = false;
                }
                else cur = Reversed(prevEff) ? duration : 0;
            }
            Run(cur, target, silent);
        }

        float FullPositionOf(int loop, float pos) => loop * duration + pos;

        /// <summary>Plays the timeline from one local time to another, parts and callbacks in time order.</summary>
        void Run(float from, float to, bool silent)
        {
            if (to >= from)
            {
                foreach (var i in Ordered)
                {
                    if (!active) return;
                    if (i.callback != null)
                    {
                        if (!silent && ((i.at > from && i.at <= to) || (i.at == 0 && from == 0 && !m_zeroDone))) i.callback();
                        continue;
                    }
                    var tw = i.tween;
                    if (!tw.active || i.at > to) continue;
                    float local = Math.Min(to - i.at, tw.FullDuration);
                    if (tw.startupDone && tw.isComplete && local >= tw.FullDuration) continue;
                    tw.Goto(local, silent);
                }
                if (from == 0 && !silent) m_zeroDone = true;
            }
            else
            {
                foreach (var i in Ordered.Reverse())
                {
                    if (!active) return;
                    if (i.callback != null)
                    {
                        if (!silent && i.at > to && i.at <= from) i.callback();
                        continue;
                    }
                    var tw = i.tween;
                    if (!tw.active || !tw.startupDone || i.at > from) continue;
                    float local = Mathf.Clamp(to - i.at, 0, tw.FullDuration);
                    tw.Goto(local, silent);
                }
            }
        }
        bool m_zeroDone;

        internal void KillParts()
        {
            foreach (var i in items) if (i.tween != null) { i.tween.isSequenced = false; i.tween.DoKill(false); }
        }
    }
}
