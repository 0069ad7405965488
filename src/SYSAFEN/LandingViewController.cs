/*
 * Plays the landing scene that ends a fight and then hands control back to the in-game state
 * machine. Construct must run first: it stores the state machine getter, resolves the fish, reel
 * and fighting view models from the app container, and resolves the rod and fish shoal from the
 * scene container, which the scene's Spawn must already have filled. Show pauses the reel, resets
 * the camera and rod, and starts one of two coroutines by LandingType. The success one pulls the
 * fish to the player, slows time, shows the catch and switches to Success; the failure one cuts
 * the line, waits for the camera and the fish jump to finish and switches to Failure.
 */
using UnityEngine;
using BaseFrame;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SYSAFEN
{
    public class LandingViewController : ViewController 
    {
        /// <summary>
        /// Maps animation progress to Time.timeScale during the hit moment. The constructor's
        /// linear 1-to-0 curve is a fallback that a value serialized in the inspector replaces.
        /// </summary>
        [SerializeField] private AnimationCurve _fishJumpEaseCurve;

        private IFsmGetter _fsmGetter;
        private RodViewController _rodVc;
        private FishShoalController _fishShoal;
        private FishViewModel _fishVm;
        private ReelViewModel _reelVm;
        private FightingViewModel _fightingVm;
        private BF_Player _playerVc;
        private InGame_LineRender _lineVc;
        private List<string> _successVoices;

        public LandingViewController()
        {
            _fishJumpEaseCurve = AnimationCurve.Linear(0, 1, 1, 0);
            _successVoices = new List<string>
            {
                "Voice_Landing_1",
                "Voice_Landing_2",
                "Voice_Landing_3"
            };
        }


        public void Construct(IFsmGetter fsmGetter)
        {
            _fsmGetter = fsmGetter;

            _fishVm = BF_App.Ioc.GetInstance<FishViewModel>();
            _rodVc = InGameSceneController.Ioc.GetInstance<RodViewController>();
            _fishShoal = InGameSceneController.Ioc.GetInstance<FishShoalController>();
            _reelVm = BF_App.Ioc.GetInstance<ReelViewModel>();
            _fightingVm = BF_App.Ioc.GetInstance<FightingViewModel>();
            _playerVc = BF_Player.Instance;
            _lineVc = InGame_LineRender.Instance;
        }

        public override void Show()
        {
            base.Show();

            BF_Camera.Instance.ChangeAnimation(CameraAnimationState.Fighting);
            _reelVm.Pause();
            
            _rodVc.SetNormalAnimation();

            BF_Camera.Instance.transform.rotation = Quaternion.identity;

            if (_fightingVm.LandingType == LandingType.Success)
            {
                StartCoroutine(CoSuccessDirection());
            }
            else
            {
                StartCoroutine(CoFailureDirection());
            }
        }

        IEnumerator CoSuccessDirection()
        {
            _playerVc.PlayAnimation(PlayerAnim.Landing);

            FishController fishController = _fishShoal.GetBiteFish();
            Transform fishTrans = _fishShoal.GetTarget();

            Vector3 fishPos = fishTrans.position;

            //목적지(플레이어 앞쪽)
            Vector3 goalPos = new Vector3(0f, -1f, 5f);

            //뛰쳐 오르는 시간 수치
            float duration = 0.7f;

            // Moves the fish in a straight line from where it bit to the fixed goal over 0.7
            // seconds, with t / duration running from 0 to 1.
            yield return new WaitForTimer(duration, (t) =>
            {
                //목적지에 점점 접근시키기
                var lerpPos = Vector3.Lerp(fishPos, goalPos, t / duration);
                fishTrans.position = lerpPos;
            }, false);

            //카메라 앵글 변경
            BF_Camera.Instance.ChangeAnimation(CameraAnimationState.LandingSuccess);

            //뛰쳐 오르는 애니메이션이 끝난 후 성공 애니메이션 플레이
            fishController.PlayAnimation(FishAnim.Success);
            PlaySuccessVoice();

            BF_Camera.Instance.PlayWaterDropEffect();
            //히트 타임
            float timeScaleDuration = 2f;
            // With the default curve, the time scale falls from 1 to 0 over two seconds and
            // reaches 0.5 at one second.
            yield return new WaitForTimer(timeScaleDuration, (t) =>
            {
                Time.timeScale = _fishJumpEaseCurve.Evaluate(t / timeScaleDuration);
            }, true);

            // Unscaled waits are used from here because the time scale may now be near 0, which
            // would stall a scaled wait. The scale is restored to 1 only after the fade out.
            yield return new WaitForSecondsUnscaled(0.5f);

            BF_Camera.Instance.StopWaterDropEffect();
            yield return new WaitForFadeOut(0.3f);

            Time.timeScale = 1f;

            // 촬영 사운드
            BF_Sound.Instance.PlayBgm("FX_Award");
            // The fish is parented to the player's lip root and set up with its length before the
            // rod and line are hidden.
            fishController.transform.SetParent(_playerVc.lipRoot.transform);
            fishController.SetLanding(_fishVm.Length);

            _fishShoal.GetBiteFish().PlayAnimation(FishAnim.Struggle);
            _lineVc.ResetLine(BF_Enum.eLineStatusType.Cuting);
            _lineVc.ShowLine(false);
            _playerVc.ShowRod(false);
            
            // 큰 물고기 연출 노출일 경우
            bool isLargeFish = _fishVm.Length >= 60f;
            _playerVc.SetFishUpIndex(isLargeFish == true? 1 : 0);
            _playerVc.PlayAnimationTrigger(PlayerAnimTrigger.FishUp);
            _playerVc.ShowLip(true);
            
            BF_Camera.Instance.ChangeAnimation(CameraAnimationState.Result, true);
            _fishShoal.FishMoveEffectPlay(false);
            yield return new WaitForSecondsUnscaled(0.5f);
            yield return new WaitForFadeIn(0.2f);
            
            BF_Camera.Instance.ChangeAnimation(CameraAnimationState.ResultLoop, true);

            _fsmGetter.GetFsm().ChangeState(InGameState.Success);
        }

        private void PlaySuccessVoice()
        {
            // Picks one of the three landing voice names at random.
            var voiceIndex = BF_Util.RandomRange(0, _successVoices.Count);
            BF_Sound.Instance.PlayEffect(_successVoices[voiceIndex]);
        }

        IEnumerator CoFailureDirection()
        {
            _lineVc.ResetLine(BF_Enum.eLineStatusType.Cuting);
            _lineVc.ShowLine(false);
            _fishShoal.Jump();
            
            BF_Vibration.Vibrate(100);

            // Distance fails play no sound here; only the two tension fails play the line cut
            // effect.
            if(_fightingVm.LandingType == LandingType.DistancFail)
            {
            }
            else if(_fightingVm.LandingType == LandingType.LowTentionFail || _fightingVm.LandingType == LandingType.HighTentionFail)
            {
                BF_Sound.Instance.PlayEffect("FX_Line_Cut");
            }

            _playerVc.PlayAnimationTrigger(PlayerAnimTrigger.Failure);
            BF_Camera.Instance.ChangeAnimation(CameraAnimationState.LandingFailure, true);

            // 아이들 떨어지기 연출 대기
            yield return new WaitForAnimatorStateExit(BF_Camera.Instance.SmartAnimator, CameraAnimationState.LandingFailure);

            // 물고기 이펙트 재생중이면 대기
            yield return new WaitWhile(() => _fishShoal.FishJumped);

            // Reached only after the camera has left LandingFailure and the shoal's fish jump has
            // ended; the state then moves to Failure.
            _fishShoal.FishMoveEffectPlay(false);

            _fsmGetter.GetFsm().ChangeState(InGameState.Failure);
        }
    }
}
