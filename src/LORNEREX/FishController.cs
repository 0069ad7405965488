/*
 * Controls one fish's movement and animation through schooling, biting, jumping and landing.
 * SetLure switches between SchoolChild schooling and a one-second coroutine that pulls the fish
 * onto the lure. ChangeAnimation crossfades the legacy Animation clips named after eFishAniType
 * and sets each clip's wrap mode. PlayJump restarts a DOTween animation whose completion, wired in
 * Awake, returns a jumping fish to swimming and invokes onEndJump. SetLanding scales and poses the
 * fish according to its length.
 */
using System;
using System.Collections;
using EVVONEX;
using DG.Tweening;
using UnityEngine;
using static EVVONEX.BF_Enum;

namespace LORNEREX
{
    /// <summary>
    /// Awake reads SchoolChild with GetComponent, and this attribute makes sure the component is
    /// present.
    /// </summary>
    [RequireComponent(typeof(SchoolChild))]
    public class FishController : MonoBehaviour
    {
        private SchoolChild _schoolChild;

        /// <summary>
        /// 물고기가 루어를 물었을 때 Attach되는 트랜스폼.
        /// </summary>
        private Transform _lure;

        /// <summary>
        /// Kept so that a new SetLure call can stop the running attach before the target changes.
        /// </summary>
        private Coroutine _attachCoroutine;
        
        /// <summary>
        /// 현재 진행중인 애니메이션 타입.
        /// </summary>
        private eFishAniType curAniType;
        
        
        /// <summary>
        /// 물고기 애니메이션 컴포넌트.
        /// </summary>
        [SerializeField] private Animation _fishAnimation;
        [SerializeField] private DOTweenAnimation _fishTweenAnimation;

        [SerializeField] private GameObject _fishMouth;
        [SerializeField] private GameObject _fishMouthPivot;

        /// <summary>
        /// 점프가 종료됐을 때 호출되는 delegate.
        /// </summary>
        public Action onEndJump;

        /// <summary>
        /// 움직이는 파티클
        /// </summary>
        private GameObject _moveParticle;

        
        void Awake()
        {
            _schoolChild = GetComponent<SchoolChild>();
            // Existing runtime listeners are removed before DoTweenComplete is added, so the
            // handler is registered only once.
            _fishTweenAnimation.onComplete.RemoveAllListeners();
            _fishTweenAnimation.AddOnComplete(DoTweenComplete);
        }

        /// <summary>
        /// 파라미터로 들어온 루어로 이동합니다. 루어가 없으면 무리 이동으로 돌아갑니다.
        /// </summary>
        /// <param name="lure">물고기가 물었을 루어</param>
        public void SetLure(Transform lure)
        {
            // The coroutine reads _lure on every frame, so the field is replaced before any old
            // run is stopped and a new one started.
            this._lure = lure;
            if (_attachCoroutine != null)
            {
                StopCoroutine(_attachCoroutine);
                _attachCoroutine = null;
            }
            
            if (lure == null)
            {
                _schoolChild.enabled = true;
                return;
            }

            _schoolChild.enabled = false;
            _attachCoroutine = StartCoroutine(StartAttachToLure());
        }

        /// <summary>
        /// 1초 동안 루어 위치로 이동합니다.
        /// </summary>
        IEnumerator StartAttachToLure()
        {
            // Each frame it Slerps from the starting position toward the lure's current position,
            // so it follows a moving lure. delta is clamped to 1, so the last frame lands exactly
            // on the lure; at 60 fps this takes about 60 frames.
            var beginPosition = this.transform.position;
            float delta = 0f;

            while (delta < 1f)
            {
                delta = Mathf.Min(delta + Time.deltaTime, 1f);
                
                transform.position = Vector3.Slerp(beginPosition, _lure.position, delta / 1f);
                
                yield return null;
            }
            
            // Once arrived, the fish resets to its parent's orientation and turns 180 degrees
            // about the vertical axis.
            transform.localRotation = Quaternion.identity;
            transform.Rotate(Vector3.down, 180f);

            Debug.Log("[FishController] Attached To Lure");
        }

        /// <summary>
        /// 물고기의 애니메이션을 파라미터로 변경합니다. 현재 애니메이션과 같으면 작동하지 않습니다.
        /// </summary>
        public void ChangeAnimation(eFishAniType _type)
        {
            // A request that repeats the current type is ignored. Any request made while the
            // Animation component's own wrap mode is Once is also ignored.
            if (curAniType == _type || _fishAnimation.wrapMode == WrapMode.Once)
            {
                return;
            }

            curAniType = _type;
            
            string aniName = curAniType.ToString();

            _fishAnimation.CrossFade(aniName, 0.15f);

            // The four swim, idle and jump types loop, and every other type plays once.
            // f_struggle00 also schedules a switch to f_landing_idle00 after one clip length.
            if (_type == eFishAniType.f_swim00 || _type == eFishAniType.f_swim01 ||
                _type == eFishAniType.f_landing_idle00 || _type == eFishAniType.f_fightingjump00)
            {
                _fishAnimation.GetClip(aniName).wrapMode = WrapMode.Loop;
            }
            else
            {
                if (_type == eFishAniType.f_struggle00)
                {
                    // The delay is the clip length in seconds. For example, a 1.2 second struggle
                    // clip switches to landing idle 1.2 seconds later.
                    StartCoroutine(TouchAniClear(_fishAnimation.GetClip(aniName).length));                 
                }

                _fishAnimation.GetClip(aniName).wrapMode = WrapMode.Once;
            }
        }

        /// <summary>
        /// Plays the clip at once with no blend and does not update curAniType, so a later
        /// ChangeAnimation to the same type is not filtered out.
        /// </summary>
        public void PlayAnimation(eFishAniType aniType)
        {
            _fishAnimation.Play(aniType.ToString());
        }

        public void PlayJump()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Water_Jump");
            _fishTweenAnimation.DORestart(true);
            // The spray effect is taken from the pool at the fish's position and returned to the
            // pool after a 1 second delay.
            Transform moveParticleTr = BF_Singleton<BF_PoolManager>.Instance.SpawnEffect("WaterSpray_Jump");
            moveParticleTr.position = transform.position;
            moveParticleTr.gameObject.SetActive(true);
            BF_Singleton<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Effect, moveParticleTr, 1f);
        }

        public void DoTweenComplete()
        {
            // Only a fish whose current type is f_fightingjump00 reacts when the tween completes.
            // It plays the splash, switches to f_swim00 and then invokes onEndJump through
            // CallSafe.
            if (curAniType == eFishAniType.f_fightingjump00)
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Water_Splash");
                ChangeAnimation(eFishAniType.f_swim00);
                onEndJump.CallSafe();
            }
        }

        private IEnumerator TouchAniClear(float _time)
        {
            yield return new WaitForSeconds(_time);
            ChangeAnimation(eFishAniType.f_landing_idle00);
        }
  

        public Transform GetMouth()
        {
            return _fishMouth.transform;
        }

        Vector3 GetMouthPivot()
        {
            return _fishMouthPivot.transform.localPosition;
        }

        /// <summary>
        /// Length up to 60 gives scale 0.5, above 60 up to 90 gives 0.7, and above 90 gives 1.1.
        /// Example: length 75 with a mouth pivot local z of 0.2 places the fish at y 0.14 and z
        /// 0.028, tilted 90 degrees about x.
        /// </summary>
        public void SetLanding(float fishLength)
        {
            var newScale = 0f;
            if (fishLength <= 60f)
            {
                newScale = 0.5f;
            }
            else if (fishLength > 60f && fishLength <= 90f)
            {
                newScale = 0.7f;
            }
            else
            {
                newScale = 1.1f;
            }

            _fishAnimation.transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one * newScale;
            transform.localPosition = new Vector3(0, GetMouthPivot().z * newScale, 0.04f * newScale);
            transform.localRotation = Quaternion.identity;
            transform.Rotate(Vector3.right, 90f);
        }
    }
}
