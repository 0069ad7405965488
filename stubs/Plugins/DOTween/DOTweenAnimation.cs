// Stand-in for DOTween Pro's DOTweenAnimation component by Demigiant (not DOTween Pro): a tween set up in the
// inspector (here: in the view file) — animation type, end value, duration, delay, loops, ease, id — that the
// scripts play, restart, rewind, pause and kill. Its tweens target its GameObject, as in DOTween Pro, so the
// DO… calls act on every DOTweenAnimation of that object.
// Defaults differ from the editor's for a headless run without the original prefabs: autoPlay and autoKill are
// off unless a view file turns them on (the scripts start these tweens themselves and restart them again and
// again), and an animation with no type (a blank placeholder) is an empty tween that still lasts its duration
// and fires its events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType
    {
        None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade, Text, PunchPosition, PunchRotation, PunchScale,
        ShakePosition, ShakeRotation, ShakeScale, CameraAspect, CameraBackgroundColor, CameraFieldOfView, CameraOrthoSize,
        CameraPixelRect, CameraRect, UIWidthHeight, FillAmount
    }

    public enum TargetType
    {
        Unset, Camera, CanvasGroup, Image, Light, RectTransform, Renderer, SpriteRenderer, Rigidbody, Rigidbody2D, Text, Transform
    }

    /// <summary>The events and controls shared by DOTween Pro's animation components.</summary>
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public UpdateType updateType;
        public bool isSpeedBased;
        public bool hasOnStart, hasOnPlay, hasOnUpdate, hasOnStepComplete, hasOnComplete, hasOnTweenCreated, hasOnRewind;
        public UnityEvent onStart = new UnityEvent(), onPlay = new UnityEvent(), onUpdate = new UnityEvent(),
            onStepComplete = new UnityEvent(), onComplete = new UnityEvent(), onTweenCreated = new UnityEvent(), onRewind = new UnityEvent();

        public abstract void DOPlay();
        public abstract void DOPlayBackwards();
        public abstract void DOPlayForward();
        public abstract void DOPause();
        public abstract void DOTogglePause();
        public abstract void DORewind();
        public abstract void DORestart(bool fromHere = false);
        public abstract void DOComplete();
        public abstract void DOKill();
    }
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public class DOTweenAnimation : ABSAnimationComponent
    {
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        public LoopType loopType = LoopType.Restart;
        public int loops = 1;
        public string id = "";
        public bool isRelative;
        public bool isFrom;
        public bool isIndependentUpdate;
        public bool autoKill;
        public bool isActive = true;
        public bool isValid = true;
        public Component target;
        public DOTweenAnimationType animationType;
        public TargetType targetType;
        public TargetType forcedTargetType;
        public bool autoPlay;
        public bool useTargetAsV3;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Vector2 endValueV2;
        public Color endValueColor = new Color(1, 1, 1, 1);
        public string endValueString = "";
        public Rect endValueRect;
        public Transform endValueTransform;
        public bool optionalBool0;
        public float optionalFloat0;
        public int optionalInt0;
        public RotateMode optionalRotationMode = RotateMode.Fast;
        public ScrambleMode optionalScrambleMode = ScrambleMode.None;
        public string optionalString;

        [NonSerialized] Tween m_tween;
        [NonSerialized] bool m_created;

        /// <summary>The tween made from the settings (made on first use if it was not made yet).</summary>
        public Tween tween
        {
            get { if (m_tween == null && !m_created) CreateTween(); return m_tween; }
            set { m_tween = value; }
        }

        public RectTransform rectTransform => transform as RectTransform;

        void Awake()
        {
            if (m_created || !isActive || !isValid) return;   // already made by a call before the object woke
            // an animation with no type yet (added from code, settings copied in afterwards) waits for Start
            if (animationType == DOTweenAnimationType.None) return;
            if (animationType != DOTweenAnimationType.Move || !useTargetAsV3) CreateTween();
        }

        void Start()
        {
            if (m_created || !isActive || !isValid) return;
            CreateTween();
        }

        void OnDestroy()
        {
            if (m_tween != null && m_tween.active) m_tween.Kill();
            m_tween = null;
        }

        /// <summary>Makes a new tween from the current settings (an older one on the object keeps running until killed).</summary>
        public void CreateTween()
        {
            m_created = true;
            Tween t;
            if (animationType == DOTweenAnimationType.None)
            {
                // nothing set up (e.g. a blank placeholder): an empty tween that still takes its duration and
                // fires its events, so scripts waiting on them go on
                float dummy = 0;
                t = TweenManager.Create(() => dummy, v => dummy = v, 1f, duration, null);
                t.easeType = Ease.Linear;
            }
            else
            {
                var tgt = ResolveTarget();
                if (tgt == null) { Debug.LogWarning($"DOTweenAnimation on '{name}': nothing to animate for {animationType}"); return; }
                t = Make(tgt);
                if (t == null) { Debug.LogWarning($"DOTweenAnimation on '{name}': {animationType} does not apply to {tgt.GetType().Name}"); return; }
            }
            m_tween = t;
            if (isFrom && t is Tweener tw) tw.From(isRelative);
            else t.SetRelative(isRelative);
            // isSpeedBased and updateType are not applied, and only isIndependentUpdate reaches
            // SetUpdate. DOTween Pro treats the duration as a speed when isSpeedBased is set, and
            // it runs the tween in the chosen update type.
            t.SetTarget(gameObject).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill).SetUpdate(isIndependentUpdate);
            if (easeType == Ease.INTERNAL_Custom) t.SetEase(easeCurve); else t.SetEase(easeType);
            if (!string.IsNullOrEmpty(id)) t.SetId(id);
            var made = t;
            // The field is cleared only while it still holds this tween, so killing an older tween
            // from an earlier CreateTween keeps the newer one. DOTween Pro clears its tween field
            // on any kill.
            t.OnKill(() => { if (m_tween == made) m_tween = null; });
            // Each has-flag is read when the event fires, so a listener turned on after the tween
            // was made, as with AddOnComplete, still runs. DOTween Pro checks the flags once while
            // building the tween and drops the events that are off.
            t.onStart = () => { if (hasOnStart) onStart.Invoke(); };
            t.onPlay = () => { if (hasOnPlay) onPlay.Invoke(); };
            t.onUpdate = () => { if (hasOnUpdate) onUpdate.Invoke(); };
            t.onStepComplete = () => { if (hasOnStepComplete) onStepComplete.Invoke(); };
            t.onComplete = () => { if (hasOnComplete) onComplete.Invoke(); };
            t.onRewind = () => { if (hasOnRewind) onRewind.Invoke(); };
            if (autoPlay) t.Play(); else t.Pause();
            if (hasOnTweenCreated) onTweenCreated.Invoke();
        }

        Component ResolveTarget()
        {
            if (target != null) return target;
            var type = forcedTargetType != TargetType.Unset ? forcedTargetType : targetType;
            // There are no Rigidbody or Rigidbody2D cases, so these target types fall through to
            // the Transform. DOTween Pro moves and rotates the Rigidbody itself.
            switch (type)
            {
                case TargetType.CanvasGroup: return GetComponent<CanvasGroup>();
                case TargetType.Image: return GetComponent<Image>();
                case TargetType.Text: return GetComponent<Text>();
                case TargetType.Light: return GetComponent<Light>();
                case TargetType.Camera: return GetComponent<Camera>();
                case TargetType.SpriteRenderer: return GetComponent<SpriteRenderer>();
                case TargetType.Renderer: return GetComponent<Renderer>();
                case TargetType.RectTransform: case TargetType.Transform: return transform;
            }
            switch (animationType)
            {
                case DOTweenAnimationType.None: return null;
                case DOTweenAnimationType.Color:
                    return (Component)GetComponent<Graphic>() ?? (Component)GetComponent<SpriteRenderer>() ?? (Component)GetComponent<Renderer>() ?? GetComponent<Light>();
                case DOTweenAnimationType.Fade:
                    return (Component)GetComponent<CanvasGroup>() ?? (Component)GetComponent<Graphic>() ?? (Component)GetComponent<SpriteRenderer>() ?? GetComponent<Renderer>();
                case DOTweenAnimationType.Text: return GetComponent<Text>();
                case DOTweenAnimationType.FillAmount: return GetComponent<Image>();
                case DOTweenAnimationType.CameraAspect: case DOTweenAnimationType.CameraBackgroundColor: case DOTweenAnimationType.CameraFieldOfView:
                case DOTweenAnimationType.CameraOrthoSize: case DOTweenAnimationType.CameraPixelRect: case DOTweenAnimationType.CameraRect:
                    return GetComponent<Camera>();
                default: return transform;
            }
        }

        /// <summary>The tween for the animation type on the target, as DOTween Pro builds it.</summary>
        Tween Make(Component tgt)
        {
            var tr = tgt as Transform;
            bool asTransform = (forcedTargetType != TargetType.Unset ? forcedTargetType : targetType) == TargetType.Transform;
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    if (useTargetAsV3 && endValueTransform != null) endValueV3 = endValueTransform.position;
                    if (tr == null) return null;
                    return tr is RectTransform rt && !asTransform ? rt.DOAnchorPos3D(endValueV3, duration, optionalBool0) : tr.DOMove(endValueV3, duration, optionalBool0);
                case DOTweenAnimationType.LocalMove: return tr?.DOLocalMove(endValueV3, duration, optionalBool0);
                case DOTweenAnimationType.Rotate: return tr?.DORotate(endValueV3, duration, optionalRotationMode);
                case DOTweenAnimationType.LocalRotate: return tr?.DOLocalRotate(endValueV3, duration, optionalRotationMode);
                case DOTweenAnimationType.Scale: return tr?.DOScale(optionalBool0 ? new Vector3(endValueFloat, endValueFloat, endValueFloat) : endValueV3, duration);
                case DOTweenAnimationType.UIWidthHeight:
                    return (tr as RectTransform)?.DOSizeDelta(optionalBool0 ? new Vector2(endValueFloat, endValueFloat) : endValueV2, duration);
                case DOTweenAnimationType.Color:
                    switch (tgt)
                    {
                        case Graphic g: return g.DOColor(endValueColor, duration);
                        case SpriteRenderer sr: return sr.DOColor(endValueColor, duration);
                        case Renderer r: return r.material.DOColor(endValueColor, duration);
                        case Light l: return l.DOColor(endValueColor, duration);
                    }
                    return null;
                case DOTweenAnimationType.Fade:
                    switch (tgt)
                    {
                        case CanvasGroup cg: return cg.DOFade(endValueFloat, duration);
                        case Graphic g: return g.DOFade(endValueFloat, duration);
                        case SpriteRenderer sr: return sr.DOFade(endValueFloat, duration);
                        case Renderer r: return r.material.DOFade(endValueFloat, duration);
                    }
                    return null;
                case DOTweenAnimationType.Text: return (tgt as Text)?.DOText(endValueString, duration, optionalBool0, optionalScrambleMode, optionalString);
                case DOTweenAnimationType.FillAmount: return (tgt as Image)?.DOFillAmount(endValueFloat, duration);
                case DOTweenAnimationType.PunchPosition:
                    return tr is RectTransform prt && !asTransform
                        ? PunchAnchor(prt)
                        : tr?.DOPunchPosition(endValueV3, duration, optionalInt0, optionalFloat0, optionalBool0);
                case DOTweenAnimationType.PunchScale: return tr?.DOPunchScale(endValueV3, duration, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.PunchRotation: return tr?.DOPunchRotation(endValueV3, duration, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.ShakePosition: return tr?.DOShakePosition(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool0);
                case DOTweenAnimationType.ShakeScale: return tr?.DOShakeScale(duration, endValueV3.x, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.ShakeRotation: return tr?.DOShakeRotation(duration, endValueV3.x, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.CameraBackgroundColor: return (tgt as Camera)?.DOColor(endValueColor, duration);
                case DOTweenAnimationType.CameraFieldOfView: return (tgt as Camera)?.DOFieldOfView(endValueFloat, duration);
                case DOTweenAnimationType.CameraOrthoSize: return (tgt as Camera)?.DOOrthoSize(endValueFloat, duration);
            }
            // CameraAspect, CameraPixelRect and CameraRect end up here, so they only log a
            // warning. DOTween Pro tweens the camera's aspect, pixel rect and rect for these
            // types.
            return null;
        }

        // UI punch: moves the anchored position (the same as the local position in this engine stand-in)
        Tween PunchAnchor(RectTransform rt) => rt.DOPunchPosition(endValueV3, duration, optionalInt0, optionalFloat0, optionalBool0);

        // ---- the project's listener helpers ----
        /// <summary>Adds a listener to onComplete and turns the event on.</summary>
        public void AddOnComplete(UnityAction action) { hasOnComplete = true; onComplete.AddListener(action); }
        /// <summary>Adds a listener to onPlay and turns the event on.</summary>
        public void AddOnPlay(UnityAction action) { hasOnPlay = true; onPlay.AddListener(action); }
        public void AddOnStart(UnityAction action) { hasOnStart = true; onStart.AddListener(action); }
        public void AddOnStepComplete(UnityAction action) { hasOnStepComplete = true; onStepComplete.AddListener(action); }

        // ---- controls (every tween whose target is this GameObject) ----
        void EnsureTween() { if (m_tween == null && !m_created) CreateTween(); }

        public override void DOPlay() { EnsureTween(); DOTween.Play(gameObject); }
        public override void DOPlayBackwards() { EnsureTween(); DOTween.PlayBackwards(gameObject); }
        public override void DOPlayForward() { EnsureTween(); DOTween.PlayForward(gameObject); }
        public override void DOPause() { DOTween.Pause(gameObject); }
        public override void DOTogglePause() { EnsureTween(); DOTween.TogglePause(gameObject); }
        public override void DORewind()
        {
            foreach (var a in GetComponents<DOTweenAnimation>())
                if (a.m_tween != null && a.m_tween.active) a.m_tween.Rewind();
        }
        /// <summary>
        /// fromHere is ignored and the tween restarts from its original values. In DOTween Pro,
        /// fromHere rebuilds a relative tween from the current position before restarting.
        /// </summary>
        public override void DORestart(bool fromHere = false)
        {
            EnsureTween();
            if (m_tween == null) return;
            DOTween.Restart(gameObject);
        }
        public override void DOComplete() { DOTween.Complete(gameObject); }
        public override void DOKill() { DOTween.Kill(gameObject); m_tween = null; }

        public void DOPlayById(string id) { EnsureAll(); DOTween.Play(gameObject, id); }
        public void DOPlayAllById(string id) { EnsureAll(); DOTween.Play(id); }
        public void DOPauseAllById(string id) { DOTween.Pause(id); }
        public void DORestartById(string id) { EnsureAll(); DOTween.Restart(gameObject, id); }
        public void DORestartAllById(string id) { EnsureAll(); DOTween.Restart(id); }
        public void DORewindById(string id) { foreach (var a in GetComponents<DOTweenAnimation>()) if (a.id == id && a.m_tween != null && a.m_tween.active) a.m_tween.Rewind(); }
        public void DOKillById(string id) { DOTween.Kill(gameObject, id); }
        public void DOKillAllById(string id) { DOTween.Kill(id); }

        void EnsureAll() { foreach (var a in GetComponents<DOTweenAnimation>()) a.EnsureTween(); }

        /// <summary>The live tweens of this GameObject's animations.</summary>
        public List<Tween> GetTweens() => DOTween.TweensByTarget(gameObject);
    }
}
