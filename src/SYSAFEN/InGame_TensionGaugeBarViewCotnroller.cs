/*
 * Runs the tension gauge during a fight. UpdateTension is called each frame with the button state.
 * It asks the tension equation for a rate, scales it by frame time, and raises tension while the
 * button is held or lowers it when released. It then redraws the gauge, scores break or bonus
 * points crossed on the way up and toggles the warning overlay. Once tension has stayed in the
 * warning zone long enough, it switches the game to landing. Construct must resolve the view
 * models before Show, which resets tension for the player's level and lays out three fixed break
 * points and a bonus point that reappears on a timer.
 */
using System.Collections;
using BaseFrame;
using DG.Tweening;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class InGame_TensionGaugeBarViewCotnroller : ViewController
    {
        [Header("Tension")] [SerializeField] private RectTransform _tensionBar;
        [SerializeField] private Image _tensionBarGauge;
        [SerializeField] private RectTransform _tensionBarGaugePoint;
        /// <summary>
        /// The entries pair index for index with _breakPointValues, and both must hold three
        /// entries.
        /// </summary>
        [SerializeField] private InGame_TensionPointViewController[] _breakPointVcs = new InGame_TensionPointViewController[3];
        [SerializeField] private InGame_TensionPointViewController _bonusPointVc;
        [SerializeField] private DOTweenAnimation _tensionWarningTween;
        [SerializeField] private DOTweenAnimation _tensionWarningScreenTween;

        /// <summary>
        /// Each entry is a gauge position from 0 to 1 and the score added when tension rises across
        /// it.
        /// </summary>
        private readonly Tuple<float, int>[] _breakPointValues = new[]
        {
            new Tuple<float, int>(0.75f, 2),
            new Tuple<float, int>(0.85f, 3),
            new Tuple<float, int>(0.96f, 5)
        };
        private CanvasGroup _tensionWarningCanvasGroup;
        private CanvasGroup _tensionWarningScreenCanvasGroup;
        private FightingViewModel _failureVm;
        private IFsmGetter _fsmGetter;
        private FishViewModel _fishVm;
        private InGame_EventSystem _eventSystem;
        private PlayerViewModel _playerVm;
        /// <summary>
        /// Handle for the bonus point's auto-hide timer. It is stopped when the point is hit or
        /// times out.
        /// </summary>
        private Coroutine _randomTensionTimeCoroutine;
        private Vector2 _initPosition;
        /// <summary>
        /// Seconds tension has spent in the warning zone in one unbroken run. CheckTensionOut
        /// resets it whenever that run ends.
        /// </summary>
        private float _tensionOutElapsedTime;
        private TensionViewModel _tensionVm;
        /// <summary>
        /// While this is set, tension-out still counts its time but does not trigger landing.
        /// </summary>
        private bool _lockedLanding;
        /// <summary>
        /// A tutorial-only result. Start sets TentionNotOver, the tension-out check records
        /// TentionShort or TentionLong, and a warning exit records TentionGetOff.
        /// </summary>
        private TutorialTention _TentionOverCheck = 0;

        public TutorialTention TotoritalTentionOverCheck
        {
            get { return _TentionOverCheck; }
        }

        public void LockLanding()
        {
            _lockedLanding = true;
        }
        
        public void UnlockLanding()
        {
            _lockedLanding = false;
        }
        
        public void Construct()
        {
            _fsmGetter = BF_App.Ioc.GetInstance<IFsmGetter>();
            _failureVm = BF_App.Ioc.GetInstance<FightingViewModel>();
            _fishVm = BF_App.Ioc.GetInstance<FishViewModel>();
            _eventSystem = InGameSceneController.Ioc.GetInstance<InGame_EventSystem>();
            _tensionVm = BF_App.Ioc.GetInstance<TensionViewModel>();
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
        }

        private void Start()
        {
            _initPosition = _tensionBar.anchoredPosition;
            // When the highest break point finishes fading out, all three break points are shown
            // again.
            _breakPointVcs[2].OnFadeOutFinished += OnAnimationCompletedLastBreakPoint;
            // The listener fires when the hit's fade completes; it hides the bonus point and
            // schedules the next one.
            _bonusPointVc.AddFadeCompleteListener(OnAnimationCompletedBonusPoint);
            _tensionWarningCanvasGroup = _tensionWarningTween.GetComponent<CanvasGroup>();
            _tensionWarningScreenCanvasGroup = _tensionWarningScreenTween.GetComponent<CanvasGroup>();
            _TentionOverCheck = TutorialTention.TentionNotOver;
        }
        public override void Show()
        {
            base.Show();
            // Tension is reset for the player's level, and the gauge fill is set to match before
            // the points are laid out.
            _tensionVm.Reset(_playerVm.Level.Value);
            _tensionBarGauge.fillAmount = _tensionVm.TensionValue;
            _tensionWarningCanvasGroup.alpha = 0f;
            _tensionWarningScreenCanvasGroup.alpha = 0f;
            _tensionOutElapsedTime = 0f;
            for (int i = 0; i < 3; i++)
            {
                float position = _breakPointValues[i].Item1;
                InGame_TensionPointViewController pointVc = _breakPointVcs[i];
                pointVc.SetPosition(ConvertPointPosition(position), position);
                pointVc.Show();
            }
            SetBonusPoint();
        }
        public void PlayForward()
        {
            // PlayForward brings the bar to the top of its siblings and slides it back to its
            // starting position. PlayBackward slides it 34 units below that. Both take 0.5
            // seconds.
            _tensionBar.SetAsLastSibling();
            _tensionBar.DOAnchorPos(_initPosition, 0.5f);
        }
        public void PlayBackward()
        {
            _tensionBar.DOAnchorPos(_initPosition + new Vector2(0f, -34f), 0.5f);
        }
        public void UpdateTension(bool buttonDown)
        {
            float value = InGame_Equation.GetTentionValue(buttonDown, _fishVm.Hp, _tensionVm.TensionRandomValue);
            // isVibe is decided from the raw rate before frame-time scaling. A rate under 0.25
            // makes the gauge jitter.
            bool isVibe = value < 0.25f;
            value *= Time.deltaTime;
            // Holding raises tension and releasing lowers it by the same scaled amount. For
            // example, a rate of 0.5 at 0.02 s per frame moves tension by 0.01.
            value = buttonDown ? value : -value;
            _tensionVm.Update(value, _playerVm.Level.Value);
            UpdateTensionGauge(isVibe);

            // Points are scored only while the button is held, since only then can tension rise
            // past them.
            if (buttonDown)
            {
                CheckBreakPoints();
                CheckBonusPoint();
            }
            CheckWarning();
            CheckTensionOut();
        }
        private void UpdateTensionGauge(bool isVibe)
        {
            // The jitter is (0.5 - Perlin noise) × 0.05, about ±0.025. It is added to the drawn
            // fill only, and the stored tension is unchanged.
            var value = isVibe ? (0.5f - Mathf.PerlinNoise(Time.time * 10f, 0f)) * 0.05f : 0f;
            _tensionBarGauge.fillAmount = Mathf.Clamp(_tensionVm.TensionValue + value, 0f, 1f);
            // The point marker maps fill 0..1 to x -300..300, so a fill of 0.75 gives 150.
            _tensionBarGaugePoint.anchoredPosition = new Vector3(600f * _tensionBarGauge.fillAmount - 300f, 0f);
        }
        private void CheckTensionOut()
        {
            // During a big chance, tension-out is skipped and the elapsed time is kept as it was.
            if (_eventSystem.IsActiveBigChance)
                return;
            
            if (_tensionVm.IsWarning())
            {
                if (InGame_TutorialFsm.IsPlaying())
                {
                    _TentionOverCheck = _tensionVm.IsLowTension() ? TutorialTention.TentionShort : TutorialTention.TentionLong;
                }
                if (_tensionVm.IsWarningEnter())
                {
                    BF_Vibration.Vibrate(100);
                }

                // The time grows only on consecutive warning frames. Reaching TensionOutTime
                // triggers landing unless landing is locked. For example, with a limit of 2 s at
                // 0.5 s per frame, this happens on the fourth frame.
                _tensionOutElapsedTime += Time.deltaTime;
                if (_tensionOutElapsedTime < _tensionVm.TensionOutTime)
                    return;
                if (!_lockedLanding)
                {
                    // Low tension lands as Short and high tension as Long.
                    _failureVm.LandingGroupOpenDirection(_tensionVm.IsLowTension()
                        ? LandingType.Short
                        : LandingType.Long);
                    _fsmGetter.GetFsm().ChangeState(InGameState.Landing);
                }
            }
            // Any frame outside the warning zone, or a frame that reached the limit, starts the
            // count over.
            _tensionOutElapsedTime = 0f;
        }
        private void CheckWarning()
        {
            // Enter and exit are checked separately each frame. Enter shows and restarts both
            // overlays and the warning sound. Exit pauses and hides them and stops the sound.
            if (_tensionVm.IsWarningEnter())
            {
                Debug.Log("WarningEnter");
                _tensionWarningCanvasGroup.alpha = 1f;
                _tensionWarningScreenCanvasGroup.alpha = 1f;
                _tensionWarningTween.DORestart(false);
                _tensionWarningScreenTween.DORestart(false);

                BF_Sound.Instance.PlayEffect("FX_Warning");
            }

            if (_tensionVm.IsWarningExit())
            {
                Debug.Log("WarningExit");
                _tensionWarningTween.DOPause();
                _tensionWarningScreenTween.DOPause();
                _tensionWarningCanvasGroup.alpha = 0f;
                _tensionWarningScreenCanvasGroup.alpha = 0f;
                BF_Sound.Instance.StopEffect("FX_Warning");
                if (InGame_TutorialFsm.IsPlaying())
                {
                    _TentionOverCheck = TutorialTention.TentionGetOff;
                }
            }
        }
        private void CheckBreakPoints()
        {
            for (int i = 0; i < 3; i++)
            {
                InGame_TensionPointViewController pointVc = _breakPointVcs[i];
                var tuple = _breakPointValues[i];
                float position = tuple.Item1;
                if (!pointVc.IsVisible)
                    continue;
                // A point scores when this frame's rise went from at or below it to at or above
                // it. A visible point that was not crossed is passed over, so higher points are
                // still checked that frame.
                if (_tensionVm.PreviousTensionValue > position || _tensionVm.TensionValue < position)
                    continue;

                var score = tuple.Item2;
                BF_Sound.Instance.PlayEffect("FX_Alarm_1");
                _eventSystem.BigChanceEventVm.IncreaseScore(score);
                pointVc.Play();
            }
        }
        private void OnAnimationCompletedLastBreakPoint()
        {
            foreach (var breakPointVc in _breakPointVcs)
            {
                breakPointVc.Show();
            }
        }
        /// <summary>
        /// The bonus point lands at a random gauge value between 0.05 and 0.7, which is below the
        /// first break point. It hides itself after 4 seconds unless hit.
        /// </summary>
        private void SetBonusPoint()
        {
            float value = BF_Util.RandomRange(0.05f, 0.7f);
            _bonusPointVc.SetPosition(ConvertPointPosition(value), value);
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
            yield return new WaitForSeconds(5f);
            SetBonusPoint();
        }
        /// <summary>
        /// Shared end of a bonus point, whether it timed out or its hit animation faded. It stops
        /// the timer, hides the point and places the next one 5 seconds later.
        /// </summary>
        private void OnAnimationCompletedBonusPoint()
        {
            StopCoroutine(_randomTensionTimeCoroutine);
            _bonusPointVc.Hide();
            StartCoroutine(SetNextBonusPoint());
        }
        private void CheckBonusPoint()
        {
            if (!_bonusPointVc.IsVisible)
                return;
            // This uses the same crossing rule as the break points. A hit scores 2 and stops the
            // auto-hide timer, so only the fade completion schedules the next point.
            if (_tensionVm.PreviousTensionValue > _bonusPointVc.NormalizePosition || 
                _tensionVm.TensionValue < _bonusPointVc.NormalizePosition)
                return;

            BF_Sound.Instance.PlayEffect("FX_Alarm_1");
            _eventSystem.BigChanceEventVm.IncreaseScore(2);
            StopCoroutine(_randomTensionTimeCoroutine);
            _bonusPointVc.Play();
        }
        private float ConvertPointPosition(float value)
        {
            // Turns a 0..1 gauge value into a local x centered on the gauge. For example, a width
            // of 600 and a value of 0.75 give 150.
            var width = _tensionBarGauge.rectTransform.rect.width;
            var position = width * value - width * 0.5f;
            return position;
        }
    }
}
