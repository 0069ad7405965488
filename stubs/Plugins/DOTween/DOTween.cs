// Stand-in for DOTween by Demigiant (not DOTween): the DOTween static class and the manager that advances the
// running tweens once a frame from the headless engine's frame loop (Engine.LateFrame).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public static class DOTween
    {
        /// <summary>
        /// This is a fixed label, not the package's version number that DOTween reports here.
        /// </summary>
        public static readonly string Version = "stand-in";
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultAutoKill = true;
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        public static bool defaultRecyclable;
        public static bool useSafeMode = true;
        public static float timeScale = 1;

        // ---- creation ----
        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenManager.Add(s, defaultAutoPlay == AutoPlay.All || defaultAutoPlay == AutoPlay.AutoPlaySequences);
            return s;
        }

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => TweenManager.Create(() => getter(), v => setter(v), endValue, duration, null);
        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => TweenManager.Create(() => getter(), v => setter(v), endValue, duration, null);
        public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => TweenManager.Create(() => getter(), v => setter(v), endValue, duration, null);
        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => TweenManager.Create(() => getter(), v => setter(v), endValue, duration, null);
        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => TweenManager.Create(() => getter(), v => setter(v), endValue, duration, null);
        /// <summary>A tween of a virtual float from one value to another, handing each value to the callback.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return TweenManager.Create(() => v, x => { v = x; setter(x); }, endValue, duration, null);
        }

        // ---- control by target or id ----
        public static int Kill(object targetOrId, bool complete = false) => TweenManager.Filter(targetOrId, null, t => t.DoKill(complete));
        public static int Kill(object target, object id, bool complete = false) => TweenManager.Filter(target, id, t => t.DoKill(complete));
        public static int KillAll(bool complete = false) => TweenManager.Filter(null, null, t => t.DoKill(complete), all: true);
        public static int Pause(object targetOrId) => TweenManager.Filter(targetOrId, null, t => t.DoPause());
        public static int PauseAll() => TweenManager.Filter(null, null, t => t.DoPause(), all: true);
        public static int Play(object targetOrId) => TweenManager.Filter(targetOrId, null, t => t.DoPlay());
        public static int Play(object target, object id) => TweenManager.Filter(target, id, t => t.DoPlay());
        public static int PlayAll() => TweenManager.Filter(null, null, t => t.DoPlay(), all: true);
        public static int PlayForward(object targetOrId) => TweenManager.Filter(targetOrId, null, t => { t.isBackwards = false; t.DoPlay(); });
        public static int PlayBackwards(object targetOrId) => TweenManager.Filter(targetOrId, null, t => { t.isBackwards = true; t.isPlaying = false; t.DoPlay(); });
        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1) => TweenManager.Filter(targetOrId, null, t => t.DoRestart(includeDelay, changeDelayTo));
        public static int Restart(object target, object id, bool includeDelay = true, float changeDelayTo = -1) => TweenManager.Filter(target, id, t => t.DoRestart(includeDelay, changeDelayTo));
        public static int RestartAll(bool includeDelay = true) => TweenManager.Filter(null, null, t => t.DoRestart(includeDelay, -1), all: true);
        public static int Rewind(object targetOrId, bool includeDelay = true) => TweenManager.Filter(targetOrId, null, t => t.DoRewind(includeDelay));
        public static int RewindAll(bool includeDelay = true) => TweenManager.Filter(null, null, t => t.DoRewind(includeDelay), all: true);
        /// <summary>
        /// withCallbacks is ignored, so a completed Sequence never fires its internal callbacks as
        /// it does in DOTween when this is true.
        /// </summary>
        public static int Complete(object targetOrId, bool withCallbacks = false) => TweenManager.Filter(targetOrId, null, t => t.DoComplete());
        public static int CompleteAll(bool withCallbacks = false) => TweenManager.Filter(null, null, t => t.DoComplete(), all: true);
        public static int TogglePause(object targetOrId) => TweenManager.Filter(targetOrId, null, t => { if (t.isPlaying) t.DoPause(); else t.DoPlay(); });
        public static int Goto(object targetOrId, float to, bool andPlay = false) => TweenManager.Filter(targetOrId, null, t => { t.Goto(to, false); if (andPlay) t.DoPlay(); else t.DoPause(); });

        // ---- queries ----
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
            => TweenManager.Active.Any(t => t.Matches(targetOrId) && (!alsoCheckIfIsPlaying || t.isPlaying));
        public static int TotalPlayingTweens() => TweenManager.Active.Count(t => t.isPlaying);
        public static List<Tween> PlayingTweens() => TweenManager.Active.Where(t => t.isPlaying).ToList();
        public static List<Tween> PausedTweens() => TweenManager.Active.Where(t => !t.isPlaying).ToList();
        public static List<Tween> TweensById(object id, bool playingOnly = false) => TweenManager.Active.Where(t => t.HasId(id) && (!playingOnly || t.isPlaying)).ToList();
        public static List<Tween> TweensByTarget(object target, bool playingOnly = false) => TweenManager.Active.Where(t => ReferenceEquals(t.target, target) && (!playingOnly || t.isPlaying)).ToList();

        /// <summary>
        /// The two capacities are kept as one sum, whereas DOTween keeps the Tweener and Sequence
        /// capacities apart.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { TweenManager.Capacity = tweenersCapacity + sequencesCapacity; }
        /// <summary>
        /// destroy is ignored and only the running tweens are killed. DOTween's Clear also empties
        /// its tween pools and resets the capacities to their defaults, and with destroy it also
        /// removes its own GameObject.
        /// </summary>
        public static void Clear(bool destroy = false) => TweenManager.Clear();
    }

    /// <summary>The running tweens and the frame hook that advances them.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> s_active = new List<Tween>();
        static int s_lastFrame;
        internal static int Capacity = 200;

        internal static IEnumerable<Tween> Active => s_active.Where(t => t.active);

        internal static TweenerCore<T> Create<T>(Func<T> getter, Action<T> setter, T end, float duration, object target)
        {
            var ops = Ops.For<T>();
            var t = new TweenerCore<T>(getter, setter, end, duration, ops.lerp, ops.add, ops.sub) { target = target };
            Add(t, DOTween.defaultAutoPlay == AutoPlay.All || DOTween.defaultAutoPlay == AutoPlay.AutoPlayTweeners);
            return t;
        }

        internal static void Add(Tween t, bool play)
        {
            EnsureHooked();
            t.createdFrame = Engine.Frame;
            t.easeOvershoot = DOTween.defaultEaseOvershootOrAmplitude;
            s_active.Add(t);
            if (play) t.DoPlay();
        }

        /// <summary>Hooks the frame loop again after a world reset (which drops the hook and old tweens).</summary>
        static void EnsureHooked()
        {
            if (Engine.Frame < s_lastFrame) s_active.Clear();
            s_lastFrame = Engine.Frame;
            Engine.LateFrame -= Update;
            Engine.LateFrame += Update;
        }

        static void Update()
        {
            s_lastFrame = Engine.Frame;
            float scaled = Time.deltaTime * DOTween.timeScale, unscaled = Time.unscaledDeltaTime * DOTween.timeScale;
            foreach (var t in s_active.ToArray())
            {
                if (!t.active || t.isSequenced) continue;
                if (DOTween.useSafeMode && t.TargetDestroyed) { t.DoKill(false); continue; }
                if (!t.isPlaying || t.createdFrame == Engine.Frame) continue;
                try { t.Advance(t.isIndependentUpdate ? unscaled : scaled); }
                catch (Exception e)
                {
                    // like DOTween's safe mode: the error is logged and the other tweens go on; a tween whose
                    // target is gone is killed
                    while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
                    Engine.Errors.Add(e);
                    Debug.LogException(e);
                    if (t.TargetDestroyed) t.DoKill(false);
                }
            }
            s_active.RemoveAll(t => !t.active || t.isSequenced);
        }

        internal static void Remove(Tween t) => s_active.Remove(t);

        internal static int Filter(object targetOrId, object id, Action<Tween> op, bool all = false)
        {
            int n = 0;
            foreach (var t in s_active.ToArray())
            {
                if (!t.active || t.isSequenced) continue;
                if (!all)
                {
                    if (id == null ? !t.Matches(targetOrId) : !(ReferenceEquals(t.target, targetOrId) || Equals(t.target, targetOrId)) || !t.HasId(id)) continue;
                }
                op(t);
                n++;
            }
            return n;
        }

        internal static void Clear()
        {
            foreach (var t in s_active.ToArray()) t.DoKill(false);
            s_active.Clear();
        }
    }

    /// <summary>Arithmetic on the value types tweens work on (unclamped lerp, add, subtract).</summary>
    internal sealed class Ops
    {
        internal Delegate lerpD, addD, subD;
        static readonly Dictionary<Type, Ops> s_ops = new Dictionary<Type, Ops>();

        internal sealed class Of<T> { public Func<T, T, float, T> lerp; public Func<T, T, T> add, sub; }

        static Ops()
        {
            Register<float>((a, b, t) => a + (b - a) * t, (a, b) => a + b, (a, b) => a - b);
            Register<int>((a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => a + b, (a, b) => a - b);
            Register<Vector2>((a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t), (a, b) => a + b, (a, b) => a - b);
            Register<Vector3>((a, b, t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t), (a, b) => a + b, (a, b) => a - b);
            Register<Color>((a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a), (a, b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a));
            // A string tween built from this table jumps straight to its end value, whereas
            // DOTween's string plugin writes the text in over the duration.
            Register<string>((a, b, t) => b, (a, b) => a + b, (a, b) => b);
        }

        static void Register<T>(Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> sub)
            => s_ops[typeof(T)] = new Ops { lerpD = lerp, addD = add, subD = sub };

        internal static Of<T> For<T>()
        {
            // Only the six types registered above can be tweened. DOTween also tweens types such
            // as double, long, Quaternion, Vector4 and Rect.
            if (!s_ops.TryGetValue(typeof(T), out var o)) throw new NotSupportedException("DOTween stand-in: no tween for values of type " + typeof(T).Name);
            return new Of<T> { lerp = (Func<T, T, float, T>)o.lerpD, add = (Func<T, T, T>)o.addD, sub = (Func<T, T, T>)o.subD };
        }
    }
}
