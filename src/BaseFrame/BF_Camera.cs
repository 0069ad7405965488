using System.Collections.Generic;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>The camera rig's animator states (state names in the animator are the same).</summary>
    public enum CameraAnimationState
    {
        CastingIdle,
        CastingHook,
        Fighting,
        BigChanceEvent,
        ArrowEventLeft,
        ArrowEventRight,
        LandingSuccess,
        LandingFailure,
        Result,
        ResultLoop,
        Management,
    }

    /// <summary>
    /// The in-game camera rig: plays its animator states, turns the camera toward the fish during a big chance,
    /// plays the water-drop effect on the lens, and holds the boat flag in view.
    /// </summary>
    public class BF_Camera : BF_Singleton_MonoBehaviour<BF_Camera>
    {
        [SerializeField] private Camera _mainCam;
        [SerializeField] private Animator _animator;
        [SerializeField] private ParticleSystem _waterDropEffect;
        [SerializeField] private GameObject _flagPrefab;
        [SerializeField] private Transform _flagAnchor;
        /// <summary>Cross-fade time of a blended state change, in seconds.</summary>
        [SerializeField] private float _blendTime = 0.25f;
        /// <summary>How fast the camera turns toward (and back from) the fish, per second.</summary>
        [SerializeField] private float _lookAtSpeed = 2f;

        // One-shot states and the state the animator goes on to when they end (the controller's exit transitions).
        private static readonly Dictionary<CameraAnimationState, CameraAnimationState> s_afterOneShot =
            new Dictionary<CameraAnimationState, CameraAnimationState>
            {
                { CameraAnimationState.CastingHook, CameraAnimationState.Fighting },
                { CameraAnimationState.ArrowEventLeft, CameraAnimationState.Fighting },
                { CameraAnimationState.ArrowEventRight, CameraAnimationState.Fighting },
                { CameraAnimationState.LandingFailure, CameraAnimationState.CastingIdle },
                { CameraAnimationState.Result, CameraAnimationState.ResultLoop },
            };

        private CameraAnimationState m_state = CameraAnimationState.CastingIdle;
        private CameraAnimationState? m_next;
        private bool m_hasPlayed;
        // True while the camera is turned off its base rotation by SetCamLookAt.
        private bool m_isLookAt;
        private Quaternion m_baseRotation = Quaternion.identity;
        private GameObject m_flag;

        public Camera mainCam
        {
            get
            {
                if (_mainCam == null)
                {
                    _mainCam = GetComponentInChildren<Camera>();
                    if (_mainCam == null)
                        _mainCam = gameObject.AddComponent<Camera>();
                }
                return _mainCam;
            }
        }

        /// <summary>The rig's animator (its current state is CurrentState's name).</summary>
        public Animator SmartAnimator
        {
            get
            {
                if (_animator == null)
                {
                    _animator = GetComponentInChildren<Animator>();
                    if (_animator == null)
                        _animator = gameObject.AddComponent<Animator>();
                }
                return _animator;
            }
        }

        public CameraAnimationState CurrentState { get { return m_state; } }

        #region Animation
        public void ChangeAnimation(CameraAnimationState state)
        {
            ChangeAnimation(state, false);
        }

        /// <summary>
        /// blend false: cut to the state now (a one-shot plays again). blend true: cross-fade, nothing if the
        /// state already plays, and after a one-shot still playing (so it can be asked for every frame).
        /// </summary>
        public void ChangeAnimation(CameraAnimationState state, bool blend)
        {
            if (!blend)
            {
                Play(state, false);
                return;
            }
            if (state == m_state)
            {
                m_next = null;
                return;
            }
            if (IsOneShotPlaying())
            {
                m_next = state;
                return;
            }
            Play(state, true);
        }

        protected override void Awake()
        {
            base.Awake();
            // The rig carries the scene's main camera (Camera.main, which the fight's screen projections use).
            mainCam.tag = "MainCamera";
        }

        private void Start()
        {
            // The rig starts in its first state unless a state was asked for already.
            if (!m_hasPlayed)
                Play(m_state, false);
        }

        private void Play(CameraAnimationState state, bool blend)
        {
            m_hasPlayed = true;
            m_state = state;
            m_next = null;
            if (blend)
                SmartAnimator.CrossFade(state.ToString(), _blendTime);
            else
                SmartAnimator.Play(state.ToString(), 0, 0f);
        }

        private bool IsOneShotPlaying()
        {
            if (!s_afterOneShot.ContainsKey(m_state) && m_state != CameraAnimationState.LandingSuccess)
                return false;
            var info = SmartAnimator.GetCurrentAnimatorStateInfo(0);
            return info.IsName(m_state.ToString()) && info.normalizedTime < 1f;
        }

        private void Update()
        {
            if (IsOneShotPlaying())
                return;
            // A one-shot has ended: go on to the state asked for meanwhile, else to its exit state.
            CameraAnimationState after;
            if (m_next.HasValue)
                Play(m_next.Value, true);
            else if (s_afterOneShot.TryGetValue(m_state, out after))
                Play(after, true);
        }
        #endregion

        #region Look at
        public void SetCamLookAt(bool isActive, Vector3 target)
        {
            SetCamLookAt(isActive, target, 0f);
        }

        /// <summary>
        /// Each frame of a fight: while isActive the camera turns toward target (faster with the fish's
        /// moveSpeed), else back to the rotation it had before.
        /// </summary>
        public void SetCamLookAt(bool isActive, Vector3 target, float moveSpeed)
        {
            var cam = mainCam.transform;
            Quaternion goal;
            if (isActive)
            {
                // The rotation to come back to is the one before the first turn (not one half-way back).
                if (!m_isLookAt)
                    m_baseRotation = cam.rotation;
                m_isLookAt = true;
                goal = LookRotation(target - cam.position);
            }
            else
            {
                if (!m_isLookAt)
                    return;
                goal = m_baseRotation;
            }

            float rate = _lookAtSpeed * (1f + Mathf.Max(0f, moveSpeed) * 0.1f);
            cam.rotation = Quaternion.Slerp(cam.rotation, goal, Time.deltaTime * rate);
            if (!isActive && !IsTurned(cam.rotation))
            {
                cam.rotation = m_baseRotation;
                m_isLookAt = false;
            }
        }

        private bool IsTurned(Quaternion rotation)
        {
            var b = m_baseRotation;
            float dot = rotation.x * b.x + rotation.y * b.y + rotation.z * b.z + rotation.w * b.w;
            return Mathf.Abs(dot) < 0.99999f;
        }

        /// <summary>The rotation whose forward is direction (no roll).</summary>
        private static Quaternion LookRotation(Vector3 direction)
        {
            if (direction.sqrMagnitude < 1e-8f)
                return Quaternion.identity;
            float yaw = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            float flat = Mathf.Sqrt(direction.x * direction.x + direction.z * direction.z);
            float pitch = -Mathf.Atan2(direction.y, flat) * Mathf.Rad2Deg;
            return Quaternion.Euler(pitch, yaw, 0f);
        }
        #endregion

        #region Effects
        public void PlayWaterDropEffect()
        {
            var effect = GetWaterDropEffect();
            effect.gameObject.SetActive(true);
            effect.Play(true);
        }

        public void StopWaterDropEffect()
        {
            if (_waterDropEffect == null)
                return;
            _waterDropEffect.Stop(true);
            _waterDropEffect.gameObject.SetActive(false);
        }

        public bool IsWaterDropPlaying { get { return _waterDropEffect != null && _waterDropEffect.isPlaying; } }

        private ParticleSystem GetWaterDropEffect()
        {
            if (_waterDropEffect == null)
            {
                var go = new GameObject("WaterDropEffect");
                go.transform.SetParent(mainCam.transform, false);
                _waterDropEffect = go.AddComponent<ParticleSystem>();
            }
            return _waterDropEffect;
        }
        #endregion

        #region Flag
        /// <summary>Puts the boat flag in view (one at a time).</summary>
        public void SetFlag()
        {
            DestroyFlag();
            if (_flagPrefab == null)
                return;
            var parent = _flagAnchor != null ? _flagAnchor : transform;
            m_flag = Instantiate(_flagPrefab, parent);
            m_flag.name = _flagPrefab.name;
            m_flag.SetActive(true);
        }

        /// <summary>Takes the boat flag away (leaving the fishing scene).</summary>
        public void DestroyFlag()
        {
            if (m_flag == null)
                return;
            Destroy(m_flag);
            m_flag = null;
        }

        public bool HasFlag { get { return m_flag != null; } }
        #endregion
    }
}
