/*
 * Runs the tension gauge in a fight. Each TensionVibe call works out a per-frame tension step,
 * pushes it into the shared tension view model and redraws the fill and marker. While the button
 * is held, crossing one of three fixed break points or the randomly placed bonus point adds
 * big-chance score through the fighting controller. Staying in the warning zone for 60 straight
 * updates sends the state machine to Landing as a tension failure unless landing is locked. The
 * bonus point cycles on coroutines: visible up to 4 seconds, hidden, then placed again 5 seconds
 * later.
 */
using System;
using System.Collections;
using EVVONEX;
using DG.Tweening;
using GalaSoft.MvvmLight.Ioc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;

namespace LORNEREX
{
    public class InGame_TensionGaugeBarViewCotnroller : BF_ViewController
    {
        [Header("Tension")]
        [SerializeField]
        private DOTweenAnimation _tensionBarTween;

        [SerializeField]
        private Image _tensionBarGauge;

        [SerializeField]
        private Transform _tensionBarGaugePoint;

        [SerializeField]
        private InGame_TensionPointViewController _bonusPointVc;

        [SerializeField]
        private InGame_TensionPointViewController[] _breakPointVcs = new InGame_TensionPointViewController[3];

        [SerializeField]
        private DOTweenAnimation _tensionWarningTween;

        [SerializeField]
        private DOTweenAnimation _tensionWarningScreenTween;

        private CanvasGroup _tensionWarningCanvasGroup;
        private CanvasGroup _tensionWarningScreenCanvasGroup;

        /// <summary>
        /// Each entry pairs a normalized bar position with the big-chance score for crossing it;
        /// for example, crossing 0.85 adds 3. The loops in Show and CheckBreakPoints index entries
        /// 0 to 2 together with _breakPointVcs.
        /// </summary>
        private readonly UniRx.Tuple<float, int>[] _breakPointValues = 
        {
            new UniRx.Tuple<float, int>(0.75f, 2),
            new UniRx.Tuple<float, int>(0.85f, 3),
            new UniRx.Tuple<float, int>(0.96f, 5)
        };

        private InGame_FightingViewController _fightingVc;
        private InGame_FailureViewModel _failureVm;
        private IFsmGetter _fsmGetter;

        private InGame_FishViewModel _fishVm;
        private InGame_EventSystem _eventSystem;

        private Coroutine _randomTensionTimeCoroutine;

        private int _tensionCount;
        private int _tensionOutCount;
        private float _tensionUnitValue;
        private InGame_TensionViewModel _tensionVm;


        /// <summary>
        /// Only blocks the tension-failure move to Landing. Warnings, vibration and the out counter
        /// still run.
        /// </summary>
        private bool _lockedLanding = false;

        /// <summary>
        /// 랜딩을 잠궈서 인게임 흐름을 변경한다.
        /// </summary>
        public void LockLanding()
        {
            _lockedLanding = true;
        }

        /// <summary>
        /// 랜딩을 푼다
        /// </summary>
        public void UnlockLanding()
        {
            _lockedLanding = false;
        }

        /// <summary>
        /// Must be called before Show or TensionVibe, because both use the view models resolved
        /// here.
        /// </summary>
        public void Construct(InGame_FightingViewController fightingVc)
        {
            _fightingVc = fightingVc;
            _fsmGetter = SimpleIoc.Default.GetInstance<IFsmGetter>();
            _failureVm = SimpleIoc.Default.GetInstance<InGame_FailureViewModel>();

            _fishVm = SimpleIoc.Default.GetInstance<InGame_FishViewModel>();
            _eventSystem = SimpleIoc.Default.GetInstance<InGame_EventSystem>();
            _tensionVm = SimpleIoc.Default.GetInstance<InGame_TensionViewModel>();
        }

        /// <summary>
        /// When the last break point's fade-out ends, all three points are shown again. When the
        /// bonus point's fade completes, it is hidden and the next one is scheduled.
        /// </summary>
        private void Start()
        {
            _breakPointVcs[2].OnFadeOutFinished += OnAnimationCompletedLastBreakPoint;
            _bonusPointVc.AddFadeCompleteListener(OnAnimationCompletedBonusPoint);

            _tensionWarningCanvasGroup = _tensionWarningTween.GetComponent<CanvasGroup>();
            _tensionWarningScreenCanvasGroup = _tensionWarningScreenTween.GetComponent<CanvasGroup>();
        }

        public override void Show()
        {
            base.Show();

            // Tension resets on every Show, and the warning overlays start fully transparent.
            _tensionVm.Reset();

            _tensionBarGauge.fillAmount = _tensionVm.TensionValue;
            _tensionWarningCanvasGroup.alpha = 0f;
            _tensionWarningScreenCanvasGroup.alpha = 0f;

            for (int i = 0; i < 3; i++)
            {
                float position = _breakPointValues[i].Item1;

                InGame_TensionPointViewController pointVc = _breakPointVcs[i];
                pointVc.SetPosition(ConvertPointPosition(position), position);

                pointVc.Show();
            }

            // Starts the bonus-point cycle, which then keeps renewing itself through coroutines.
            SetBonusPoint();
        }

        public void PlayForward()
        {
            // Moved to the last sibling so the bar draws above its siblings before the forward
            // tween restarts.
            _tensionBarTween.transform.SetAsLastSibling();
            _tensionBarTween.DORestartById("Forward");
        }

        public void PlayBackward()
        {
            _tensionBarTween.DORestartById("Backward");
        }

        /// <summary>
        /// Steps through a three-call cycle. Call 1 takes the base step from InGame_Equation times
        /// deltaTime, call 2 adds 0.5 × deltaTime and call 3 subtracts 1 × deltaTime and restarts
        /// the cycle. With a base of 5 and deltaTime 0.02 this gives 0.1, 0.11 and 0.09. If tension
        /// is below 0.01 on call 1, the cycle restarts, so the next call recomputes the base. The
        /// sign follows the button. During a command event the cycle still advances but tension is
        /// not updated.
        /// </summary>
        public void TensionVibe(bool buttonDown)
        {
            _tensionCount++;
            if (_tensionCount == 1)
            {
                _tensionUnitValue = InGame_Equation.GetTentionValue(buttonDown,
                        _fishVm.FishId,
                        _fishVm.Level,
                        _fishVm.Hp,
                        BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel(),
                        _eventSystem.EventGroup,
                        _fightingVc.GetBigChanceViewModel().IsActiveEvent,
                        _tensionVm.TensionValue,
                        _eventSystem.IsEscapeEvent,
                        _eventSystem.EventGroupIndex) *
                    Time.deltaTime;

                if (_tensionVm.TensionValue < 0.01f)
                {
                    _tensionCount = 0;
                }
            }
            else if (_tensionCount <= 2)
            {
                _tensionUnitValue += 0.5f * Time.deltaTime;
            }
            else if (_tensionCount <= 3)
            {
                _tensionUnitValue -= 1f * Time.deltaTime;
                _tensionCount = 0;
            }

            if (!_eventSystem.EventCommand)
            {
                UpdateTensionValue(buttonDown ? _tensionUnitValue : -_tensionUnitValue, buttonDown);
            }
        }

        private void UpdateTensionValue(float value, bool buttonDown)
        {
            _tensionVm.Update(value);

            _tensionBarGauge.fillAmount = _tensionVm.TensionValue;
            // Maps fill 0..1 to a local x of -300..300; 0.5 gives 0.
            _tensionBarGaugePoint.localPosition = new Vector3(_tensionBarGauge.fillAmount * 600f - 300f, 0f, 0f);

            if (buttonDown)
            {
                CheckBreakPoints();
                CheckBonusPoint();
            }

            CheckWarning();
            CheckOutTension();
        }

        /// <summary>
        /// Counts consecutive warning updates and vibrates on each one. Any update outside warning
        /// resets the count. At 60, the Landing failure fires unless landing is locked. Either way
        /// the count then drops to 0, so a locked gauge needs another 60 updates.
        /// </summary>
        private void CheckOutTension()
        {
            if (_tensionVm.IsWarning())
            {
                _tensionOutCount++;

                BF_Vibration.Vibrate(100);

                if (_tensionOutCount < 60)
                {
                    return;
                }

                if (!_lockedLanding)
                {
                    _failureVm.LandingGroupOpenDirection(BF_Enum.eLandingType.TentionFail);
                    _fsmGetter.GetFsm().ChangeState(InGameState.Landing);
                }
            }

            _tensionOutCount = 0;
        }

        /// <summary>
        /// The warning group's alpha works as the on/off state, so tweens and the warning sound
        /// restart only when the state actually changes.
        /// </summary>
        private void CheckWarning()
        {
            if (_tensionVm.IsWarning())
            {
                if (_tensionWarningCanvasGroup.alpha == 1f)
                {
                    return;
                }

                _tensionWarningCanvasGroup.alpha = 1f;
                _tensionWarningScreenCanvasGroup.alpha = 1f;
                _tensionWarningTween.DORestart();
                _tensionWarningScreenTween.DORestart();
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Warning");
            }
            else
            {
                if (_tensionWarningCanvasGroup.alpha == 0f)
                {
                    return;
                }

                _tensionWarningTween.DOPause();
                _tensionWarningScreenTween.DOPause();
                _tensionWarningCanvasGroup.alpha = 0f;
                _tensionWarningScreenCanvasGroup.alpha = 0f;
                BF_Singleton<BF_Sound>.Instance.StopEffect("FX_Warning");
            }
        }

        /// <summary>
        /// A point scores only on an upward crossing, where the previous value is at most the point
        /// and the current value at least it. For example, 0.74 to 0.76 crosses 0.75. Play hides
        /// the point, and points not reporting visible are skipped until
        /// OnAnimationCompletedLastBreakPoint shows them again.
        /// </summary>
        private void CheckBreakPoints()
        {
            for (int i = 0; i < 3; i++)
            {
                InGame_TensionPointViewController pointVc = _breakPointVcs[i];
                float breakPoint = _breakPointValues[i].Item1;
                if (!pointVc.IsVisible)
                {
                    continue;
                }

                if (_tensionVm.PreviousTensionValue > breakPoint || _tensionVm.TensionValue < breakPoint)
                {
                    continue;
                }

                int bigChanceIncreaseValue = _breakPointValues[i].Item2;

                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Alarm_1");

                _fightingVc.SetBigChanceScore(bigChanceIncreaseValue);
                pointVc.Play();
            }
        }

        private void OnAnimationCompletedLastBreakPoint()
        {
            foreach (InGame_TensionPointViewController pointVc in _breakPointVcs)
            {
                pointVc.Show();
            }
        }

        /// <summary>
        /// The position is drawn from 0.05 to 0.7, below the first break point. The coroutine
        /// handle is kept so a hit or fade completion can cancel the 4-second auto-hide.
        /// </summary>
        private void SetBonusPoint()
        {
            float position = BF_Util.RandomRange(0.05f, 0.7f);
            _bonusPointVc.SetPosition(ConvertPointPosition(position), position);
            _bonusPointVc.Show();

            _randomTensionTimeCoroutine = StartCoroutine(StartTimerAutoHideBonusPoint());
        }

        private IEnumerator StartTimerAutoHideBonusPoint()
        {
            yield return new WaitForSeconds(4f);
            OnAnimationCompletedBonusPoint();
        }

        private IEnumerator SetNextBonusPoint()
        {
            yield return new WaitForSeconds(5);
            SetBonusPoint();
        }

        /// <summary>
        /// Reached from the auto-hide timer or from the fade completing after a hit. Either path
        /// stops the timer, hides the point and schedules the next placement 5 seconds later.
        /// </summary>
        private void OnAnimationCompletedBonusPoint()
        {
            StopCoroutine(_randomTensionTimeCoroutine);

            _bonusPointVc.Hide();

            StartCoroutine(SetNextBonusPoint());
        }

        /// <summary>
        /// Uses the same upward-crossing test as the break points and adds 2 score. The auto-hide
        /// timer is stopped, so hiding is left to the fade-completion listener.
        /// </summary>
        private void CheckBonusPoint()
        {
            if (!_bonusPointVc.IsVisible)
            {
                return;
            }

            if (_tensionVm.PreviousTensionValue > _bonusPointVc.NormalizePosition || _tensionVm.TensionValue < _bonusPointVc.NormalizePosition)
            {
                return;
            }

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Alarm_1");

            _fightingVc.SetBigChanceScore(2);

            StopCoroutine(_randomTensionTimeCoroutine);
            _bonusPointVc.Play();
        }

        /// <summary>
        /// Turns a normalized value into local x with the bar's centre at 0; with a width of 600,
        /// 0.75 gives 150.
        /// </summary>
        private float ConvertPointPosition(float value)
        {
            float maxWidth = _tensionBarGauge.rectTransform.rect.width;
            float point = maxWidth * value - maxWidth * 0.5f;
            return point;
        }
    }
}
