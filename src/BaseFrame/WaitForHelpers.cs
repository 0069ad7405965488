using System;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Waits the given seconds of unscaled time, so it also ends while Time.timeScale is 0.
    /// </summary>
    public class WaitForSecondsUnscaled : CustomYieldInstruction
    {
        private readonly float m_seconds;
        private float m_until = -1f;

        public WaitForSecondsUnscaled(float seconds)
        {
            m_seconds = seconds;
        }

        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0f)
                    m_until = Time.unscaledTime + m_seconds;
                return Time.unscaledTime < m_until;
            }
        }
    }

    /// <summary>
    /// Waits the given seconds and calls onTick every frame with the seconds elapsed so far (the
    /// last call gets the full duration). unscaledTime makes it run on real time.
    /// </summary>
    public class WaitForTimer : CustomYieldInstruction
    {
        private readonly float m_duration;
        private readonly Action<float> m_onTick;
        private readonly bool m_unscaledTime;
        private float m_start = -1f;

        public WaitForTimer(float duration, Action<float> onTick = null, bool unscaledTime = false)
        {
            m_duration = duration;
            m_onTick = onTick;
            m_unscaledTime = unscaledTime;
        }

        private float Now { get { return m_unscaledTime ? Time.unscaledTime : Time.time; } }

        public override bool keepWaiting
        {
            get
            {
                if (m_start < 0f)
                    m_start = Now;
                float elapsed = Mathf.Min(Now - m_start, m_duration);
                if (m_onTick != null)
                    m_onTick(elapsed);
                return elapsed < m_duration;
            }
        }
    }

    /// <summary>
    /// Waits while the animator is in the state named after the given enum value (waiting first
    /// for it to enter that state, for at most one second, since a trigger takes a frame).
    /// </summary>
    public class WaitForAnimatorStateExit : CustomYieldInstruction
    {
        private const float ENTER_TIMEOUT = 1f;

        private readonly Animator m_animator;
        private readonly string m_stateName;
        private bool m_entered;
        private float m_start = -1f;

        public WaitForAnimatorStateExit(Animator animator, Enum state) : this(animator, state.ToString()) { }

        public WaitForAnimatorStateExit(Component owner, Enum state)
            : this(owner == null ? null : owner.GetComponent<Animator>() ?? owner.GetComponentInChildren<Animator>(true), state.ToString()) { }

        public WaitForAnimatorStateExit(Animator animator, string stateName)
        {
            m_animator = animator;
            m_stateName = stateName;
        }

        public override bool keepWaiting
        {
            get
            {
                if (m_animator == null || !m_animator.isActiveAndEnabled)
                    return false;
                if (m_start < 0f)
                    m_start = Time.unscaledTime;
                bool inState = m_animator.GetCurrentAnimatorStateInfo(0).IsName(m_stateName);
                if (inState)
                {
                    m_entered = true;
                    return true;
                }
                // Not (yet) in the state: done once it was left, or it never came within the timeout.
                return !m_entered && Time.unscaledTime - m_start < ENTER_TIMEOUT;
            }
        }
    }

    /// <summary>
    /// Fades the full-screen black cover of BF_UiManager to a target alpha over the duration
    /// (unscaled time, since time scale may be 0) and waits for it.
    /// </summary>
    public abstract class WaitForScreenFade : CustomYieldInstruction
    {
        private readonly float m_duration;
        private readonly float m_target;
        private float m_start = -1f;
        private float m_from;

        protected WaitForScreenFade(float duration, float target)
        {
            m_duration = duration;
            m_target = target;
        }

        public override bool keepWaiting
        {
            get
            {
                var fader = BF_UiManager.Instance.ScreenFade;
                if (m_start < 0f)
                {
                    m_start = Time.unscaledTime;
                    m_from = fader.alpha;
                }
                float t = m_duration <= 0f ? 1f : Mathf.Clamp01((Time.unscaledTime - m_start) / m_duration);
                fader.alpha = Mathf.Lerp(m_from, m_target, t);
                // The cover blocks touches while any of it is on screen.
                fader.blocksRaycasts = fader.alpha > 0f;
                return t < 1f;
            }
        }
    }

    /// <summary>Fades the screen out to black.</summary>
    public class WaitForFadeOut : WaitForScreenFade
    {
        public WaitForFadeOut(float duration) : base(duration, 1f) { }
    }

    /// <summary>Fades the black cover away again.</summary>
    public class WaitForFadeIn : WaitForScreenFade
    {
        public WaitForFadeIn(float duration) : base(duration, 0f) { }
    }

    /// <summary>
    /// Waits until someone calls Complete() (e.g. a popup that closes), or the condition given
    /// holds.
    /// </summary>
    public class WaitForTask : CustomYieldInstruction
    {
        private readonly Func<bool> m_isDone;

        public bool IsCompleted { get; private set; }

        public WaitForTask() { }

        public WaitForTask(Func<bool> isDone)
        {
            m_isDone = isDone;
        }

        public void Complete()
        {
            IsCompleted = true;
        }

        public override bool keepWaiting
        {
            get
            {
                if (!IsCompleted && m_isDone != null && m_isDone())
                    IsCompleted = true;
                return !IsCompleted;
            }
        }
    }
}
