// Stand-in for DOTween by Demigiant (not DOTween): the DO… shortcuts on engine objects. Each tween's target is
// the object it was called on, so DOKill/DOPause/DOTween.Kill(target) find it.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Builds DO… tweens on engine objects by passing a getter, a setter, an end value and the
    /// called-on object as target to TweenManager.Create, with snapping done by rounding inside the
    /// setter. Rotate, Punch, Shake and DOText give the tween a custom function from start value
    /// and eased time to the value set. Punch and Shake are made relative so they end on the start
    /// value. The DOKill family forwards to DOTween by target.
    /// </summary>
    public static class ShortcutExtensions
    {
        static TweenerCore<T> To<T>(object target, Func<T> getter, Action<T> setter, T end, float duration)
            => TweenManager.Create(getter, setter, end, duration, target);

        static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;

        // ---- Transform ----
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => To(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => To(target, () => target.position.x, v => { var p = target.position; p.x = snapping ? Mathf.Round(v) : v; target.position = p; }, endValue, duration);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => To(target, () => target.position.y, v => { var p = target.position; p.y = snapping ? Mathf.Round(v) : v; target.position = p; }, endValue, duration);
        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
            => To(target, () => target.position.z, v => { var p = target.position; p.z = snapping ? Mathf.Round(v) : v; target.position = p; }, endValue, duration);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => To(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => To(target, () => target.localPosition.x, v => { var p = target.localPosition; p.x = snapping ? Mathf.Round(v) : v; target.localPosition = p; }, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => To(target, () => target.localPosition.y, v => { var p = target.localPosition; p.y = snapping ? Mathf.Round(v) : v; target.localPosition = p; }, endValue, duration);
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
            => To(target, () => target.localPosition.z, v => { var p = target.localPosition; p.z = snapping ? Mathf.Round(v) : v; target.localPosition = p; }, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => To(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => To(target, () => target.localScale.x, v => { var s = target.localScale; s.x = v; target.localScale = s; }, endValue, duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => To(target, () => target.localScale.y, v => { var s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration);
        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
            => To(target, () => target.localScale.z, v => { var s = target.localScale; s.z = v; target.localScale = s; }, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, endValue, duration, mode, false);
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, endValue, duration, mode, true);
        /// <summary>
        /// The quaternion is turned into euler angles and tweened as such in this stub, whereas
        /// DOTween tweens the quaternion itself.
        /// </summary>
        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
            => Rotate(target, endValue.eulerAngles, duration, RotateMode.Fast, false);
        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
            => Rotate(target, endValue.eulerAngles, duration, RotateMode.Fast, true);

        /// <summary>Fast/FastBeyond360 tween the euler angles; the AxisAdd modes add the angles to the start rotation.</summary>
        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            Quaternion get() => local ? target.localRotation : target.rotation;
            void set(Quaternion q) { if (local) target.localRotation = q; else target.rotation = q; }
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                var startRot = Quaternion.identity;
                var t = To(target, () => Vector3.zero, v => set(mode == RotateMode.WorldAxisAdd ? Quaternion.Euler(v) * startRot : startRot * Quaternion.Euler(v)), endValue, duration);
                t.onStartup = () => startRot = get();
                return t;
            }
            var tw = To(target, () => get().eulerAngles, v => set(Quaternion.Euler(v)), endValue, duration);
            if (mode == RotateMode.Fast)
                tw.adjustEnd = (start, end) => start + new Vector3(DeltaAngle(start.x, end.x), DeltaAngle(start.y, end.y), DeltaAngle(start.z, end.z));
            return tw;
        }

        static float DeltaAngle(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
            => Punch(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), punch, duration, vibrato, elasticity);
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Punch(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, vibrato, elasticity);

        /// <summary>Swings from the start value towards start+punch and back, smaller each time, ending at the start.</summary>
        static Tweener Punch(object target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            var t = To(target, get, set, Vector3.zero, duration);
            t.isRelative = true;   // the end value is the start value
            int swings = Math.Max(1, vibrato);
            float el = Mathf.Clamp01(elasticity);
            t.custom = (start, e) =>
            {
                if (e >= 1) return start;
                float s = Mathf.Sin(e * swings * Mathf.PI);
                if (s < 0) s *= el;
                return start + punch * (s * (1 - e));
            };
            t.easeType = Ease.OutQuad;
            return t;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => Shake(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), duration, strength, vibrato, randomness, fadeOut);
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Shake(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Shake(target, () => target.localScale, v => target.localScale = v, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        /// <summary>Jumps between points around the start (fading if asked), back at the start at the end.</summary>
        static Tweener Shake(object target, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            int points = Math.Max(2, (int)(vibrato * Math.Max(duration, 0.01f)));
            // Unlike DOTween, which draws from UnityEngine.Random, the seed here depends only on
            // the point count and the randomness, so equal arguments give the same shake.
            var rnd = new System.Random(points * 7919 + (int)(randomness * 13));
            var offsets = new Vector3[points + 1];
            float angle = (float)(rnd.NextDouble() * 360);
            for (int i = 0; i < points; i++)
            {
                float f = fadeOut ? 1 - (float)i / points : 1;
                angle += 180 + ((float)rnd.NextDouble() * 2 - 1) * randomness;
                float rad = angle * Mathf.Deg2Rad;
                float zrad = ((float)rnd.NextDouble() * 2 - 1) * Mathf.PI;
                offsets[i] = new Vector3(Mathf.Cos(rad) * strength.x, Mathf.Sin(rad) * strength.y, Mathf.Sin(zrad) * strength.z * 0.5f) * f;
            }
            offsets[points] = Vector3.zero;
            var t = To(target, get, set, Vector3.zero, duration);
            t.isRelative = true;
            t.easeType = Ease.Linear;
            t.custom = (start, e) =>
            {
                if (e >= 1) return start;
                float p = Mathf.Clamp01(e) * points;
                int i = Math.Min((int)p, points - 1);
                float k = p - i;
                return start + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], k);
            };
            return t;
        }

        // ---- RectTransform ----
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => To(target, () => target.anchoredPosition, v => target.anchoredPosition = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v, endValue, duration);
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => To(target, () => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(snapping ? Mathf.Round(v) : v, target.anchoredPosition.y), endValue, duration);
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => To(target, () => target.anchoredPosition.y, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, snapping ? Mathf.Round(v) : v), endValue, duration);
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
            => To(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = Snap(v, snapping), endValue, duration);
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => To(target, () => target.sizeDelta, v => target.sizeDelta = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v, endValue, duration);

        // ---- UI and renderers ----
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => To(target, () => target.alpha, v => target.alpha = v, endValue, duration);
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => To(target, () => target.color, v => target.color = v, endValue, duration);
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => To(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration);
        public static Tweener DOColor(this Image target, Color endValue, float duration) => DOColor((Graphic)target, endValue, duration);
        public static Tweener DOFade(this Image target, float endValue, float duration) => DOFade((Graphic)target, endValue, duration);
        public static Tweener DOColor(this Text target, Color endValue, float duration) => DOColor((Graphic)target, endValue, duration);
        public static Tweener DOFade(this Text target, float endValue, float duration) => DOFade((Graphic)target, endValue, duration);
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => To(target, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration);
        /// <summary>Types the text in: the first n characters of the end text, n growing with time.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // richTextEnabled, scrambleMode and scrambleChars are ignored in this stub, unlike
            // DOTween, which skips rich-text tags and fills the untyped part with scramble
            // characters.
            endValue = endValue ?? "";
            var t = To(target, () => target.text, v => target.text = v, endValue, duration);
            t.easeType = Ease.Linear;
            t.custom = (start, e) => e >= 1 ? endValue : endValue.Substring(0, Mathf.Clamp((int)(endValue.Length * e), 0, endValue.Length));
            return t;
        }
        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
            => To(target, () => target.value, v => target.value = snapping ? Mathf.Round(v) : v, endValue, duration);
        /// <summary>
        /// snapping is ignored for both ScrollRect tweens here, unlike DOTween, which rounds the
        /// values when it is set.
        /// </summary>
        public static Tweener DONormalizedPos(this ScrollRect target, Vector2 endValue, float duration, bool snapping = false)
            => To(target, () => target.normalizedPosition, v => target.normalizedPosition = v, endValue, duration);
        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
            => To(target, () => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = v, endValue, duration);

        public static Tweener DOColor(this Material target, Color endValue, float duration)
            => To(target, () => target.color, v => target.color = v, endValue, duration);
        /// <summary>
        /// There is no check here that the material has the property, whereas DOTween logs a
        /// missing property and returns null instead of a tween.
        /// </summary>
        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
            => To(target, () => target.GetColor(property), v => target.SetColor(property, v), endValue, duration);
        public static Tweener DOFade(this Material target, float endValue, float duration)
            => To(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration);
        /// <summary>
        /// As with DOColor by property, a missing material property is not checked in this stub.
        /// </summary>
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
            => To(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => To(target, () => target.color, v => target.color = v, endValue, duration);
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => To(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration);
        public static Tweener DOColor(this Light target, Color endValue, float duration)
            => To(target, () => target.color, v => target.color = v, endValue, duration);
        public static Tweener DOIntensity(this Light target, float endValue, float duration)
            => To(target, () => target.intensity, v => target.intensity = v, endValue, duration);
        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
            => To(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration);
        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
            => To(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration);
        public static Tweener DOColor(this Camera target, Color endValue, float duration)
            => To(target, () => target.backgroundColor, v => target.backgroundColor = v, endValue, duration);
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
            => To(target, () => target.volume, v => target.volume = v, Mathf.Clamp01(endValue), duration);

        // ---- control of every tween whose target is this object ----
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
        public static int DOPause(this Component target) => DOTween.Pause(target);
        public static int DOPlay(this Component target) => DOTween.Play(target);
        public static int DOPlayForward(this Component target) => DOTween.PlayForward(target);
        public static int DOPlayBackwards(this Component target) => DOTween.PlayBackwards(target);
        public static int DORestart(this Component target, bool includeDelay = true) => DOTween.Restart(target, includeDelay);
        public static int DORewind(this Component target, bool includeDelay = true) => DOTween.Rewind(target, includeDelay);
        public static int DOTogglePause(this Component target) => DOTween.TogglePause(target);
        public static int DOGoto(this Component target, float to, bool andPlay = false) => DOTween.Goto(target, to, andPlay);
    }
}
