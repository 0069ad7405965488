using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Base of the newer screens and panels. Show and Hide fade the CanvasGroup alpha over time
    /// (unscaled, so a paused game still fades its UI); the object stays active while hidden, with
    /// alpha 0 and neither input nor raycasts. A view opened by UiNavigation.PushContentPopup is
    /// returned to its pool when its fade-out ends.
    /// </summary>
    public class ViewController : MonoBehaviour
    {
        [SerializeField] private float _fadeInDuration = 0.2f;
        [SerializeField] private float _fadeOutDuration = 0.2f;

        private CanvasGroup m_canvasGroup;
        private bool m_stateKnown;
        private bool m_isVisible;
        private bool m_immediate;
        private Coroutine m_fadeRoutine;

        /// <summary>Set by UiNavigation.PushContentPopup: the view is despawned once hidden.</summary>
        internal bool IsContentPopup { get; set; }

        /// <summary>Fade-in begins (Show).</summary>
        public Action OnFadeInStarted;
        /// <summary>Fade-in reached full alpha.</summary>
        public Action OnFadeInFinished;
        /// <summary>Fade-out begins, after HideDelay.</summary>
        public Action OnFadeOutStarted;
        /// <summary>Fade-out reached alpha 0.</summary>
        public Action OnFadeOutFinished;

        /// <summary>Seconds Hide waits before the fade-out starts.</summary>
        public float HideDelay { get; set; }

        /// <summary>The uri and parameters of the last OpenUri.</summary>
        public string CurrentUri { get; private set; }
        public List<object> CurrentParameters { get; private set; }

        protected CanvasGroup _canvasGroup
        {
            get
            {
                if (m_canvasGroup == null)
                {
                    m_canvasGroup = GetComponent<CanvasGroup>();
                    if (m_canvasGroup == null)
                        m_canvasGroup = gameObject.AddComponent<CanvasGroup>();
                }
                return m_canvasGroup;
            }
        }

        /// <summary>
        /// True from Show until Hide (set at once, not at the end of the fade). Before the first
        /// Show or Hide it reflects the authored state: active with alpha above 0.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if (!m_stateKnown)
                {
                    m_stateKnown = true;
                    m_isVisible = gameObject.activeInHierarchy && _canvasGroup.alpha > 0f;
                }
                return m_isVisible;
            }
            private set
            {
                m_stateKnown = true;
                m_isVisible = value;
            }
        }

        /// <summary>True while a fade runs.</summary>
        public bool IsFading { get { return m_fadeRoutine != null; } }

        /// <summary>Completes when this view has been hidden (fade-out over) or is gone.</summary>
        public WaitForTask WaitFor
        {
            get { return new WaitForTask(() => this == null || !isActiveAndEnabled || (!IsVisible && !IsFading)); }
        }

        protected virtual void Awake()
        {
            m_canvasGroup = _canvasGroup;
        }

        public virtual void Show()
        {
            bool immediate = m_immediate;
            m_immediate = false;

            IsVisible = true;
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            var group = _canvasGroup;
            group.interactable = true;
            group.blocksRaycasts = true;

            StopFade();
            if (OnFadeInStarted != null)
                OnFadeInStarted();

            if (immediate || _fadeInDuration <= 0f || !gameObject.activeInHierarchy)
            {
                group.alpha = 1f;
                OnFadeInComplete();
            }
            else
            {
                m_fadeRoutine = StartCoroutine(CoFade(1f, _fadeInDuration, 0f));
            }
        }

        /// <summary>Show without the fade when immediately is true.</summary>
        public void Show(bool immediately)
        {
            m_immediate = immediately;
            Show();
            m_immediate = false;
        }

        public virtual void Hide()
        {
            bool immediate = m_immediate;
            m_immediate = false;

            IsVisible = false;
            var group = _canvasGroup;
            group.interactable = false;
            group.blocksRaycasts = false;

            StopFade();
            if (immediate || (_fadeOutDuration <= 0f && HideDelay <= 0f) || !gameObject.activeInHierarchy)
            {
                if (OnFadeOutStarted != null)
                    OnFadeOutStarted();
                group.alpha = 0f;
                OnFadeOutComplete();
            }
            else
            {
                m_fadeRoutine = StartCoroutine(CoFade(0f, _fadeOutDuration, HideDelay));
            }
        }

        /// <summary>Hide without the delay and the fade when immediately is true.</summary>
        public void Hide(bool immediately)
        {
            m_immediate = immediately;
            Hide();
            m_immediate = false;
        }

        /// <summary>Show(true) / Hide(false) through the overridable Show and Hide.</summary>
        public void SetVisible(bool visible)
        {
            if (visible)
                Show();
            else
                Hide();
        }

        /// <summary>Marks the view hidden (alpha 0, no input) without running Hide or its events.</summary>
        internal void SetHiddenState()
        {
            StopFade();
            IsVisible = false;
            var group = _canvasGroup;
            group.alpha = 0f;
            group.interactable = false;
            group.blocksRaycasts = false;
        }

        /// <summary>
        /// Back key while this view is on top. A content popup closes; other views hide.
        /// </summary>
        public virtual void ProcessBackKey()
        {
            Hide();
        }

        /// <summary>
        /// Called by UiNavigation after the screen is spawned (and again when the player comes
        /// back to it) with the uri and parameters it was opened with.
        /// </summary>
        public virtual void OpenUri(string uri, List<object> parameters)
        {
            CurrentUri = uri;
            CurrentParameters = parameters;
        }

        /// <summary>Disposes the subscriptions this view added to DisposableManager.</summary>
        public void Disposable()
        {
            DisposableManager.Disposable(this);
        }

        protected virtual void OnFadeInComplete()
        {
            if (OnFadeInFinished != null)
                OnFadeInFinished();
        }

        protected virtual void OnFadeOutComplete()
        {
            if (OnFadeOutFinished != null)
                OnFadeOutFinished();

            if (IsContentPopup && this != null)
                UiNavigation.Instance.CloseContentPopup(this);
        }

        private void StopFade()
        {
            if (m_fadeRoutine != null)
            {
                StopCoroutine(m_fadeRoutine);
                m_fadeRoutine = null;
            }
        }

        private IEnumerator CoFade(float target, float duration, float delay)
        {
            if (delay > 0f)
                yield return new WaitForSecondsUnscaled(delay);

            if (target <= 0f && OnFadeOutStarted != null)
                OnFadeOutStarted();

            var group = _canvasGroup;
            float from = group.alpha;
            float start = Time.unscaledTime;
            while (duration > 0f && Time.unscaledTime - start < duration)
            {
                group.alpha = Mathf.Lerp(from, target, (Time.unscaledTime - start) / duration);
                yield return null;
            }
            group.alpha = target;
            m_fadeRoutine = null;

            if (target > 0f)
                OnFadeInComplete();
            else
                OnFadeOutComplete();
        }
    }
}
