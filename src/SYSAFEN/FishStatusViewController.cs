/*
 * Keeps a fish status panel placed on screen over a target transform and refreshes it every frame
 * while it is fully visible. Each refresh projects the target into the parent's UI space and
 * prints the fish distance and line range in the current length unit. It also shows one of four
 * mood icons, chosen from the fight's events and the fish's HP. The panel starts or stops a
 * distance warning pulse when the fish nears the end of the line. OnSpawned must have resolved the
 * view models, and SetTarget must have been called, before Show runs.
 */
using BaseFrame;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class FishStatusViewController : ViewController
    {
        [SerializeField] private Vector2 _offset;
        [Header("Fish State")]
        [SerializeField] private GameObject _normalStateObejct;
        [SerializeField] private GameObject _warningStateObejct;
        [SerializeField] private GameObject _angryStateObejct;
        [SerializeField] private GameObject _tiredStateObejct;
        [Header("Distance")]
        [SerializeField] private AnimationCurve _distanceAnimationCurve = new AnimationCurve();
        [SerializeField] private Color _distanceColor1 = Color.white;
        [SerializeField] private Color _distanceColor2 = Color.white;
        [SerializeField] private float _distanceTweenScale = 2f;
        [SerializeField] private Text _fishDistanceLabel;
        [SerializeField] private Text _fishDistanceUnitLabel;
        [SerializeField] private Text _lineRangeLabel;
        [SerializeField] private Text _lineRangeUnitLabel;
        [SerializeField] private RectTransform _distanceTransform;

        private Transform _targetTransform;
        private FishViewModel _fishVm;
        private FightingViewModel _fightingVm;
        private ScoreEventViewModel _scoreEventVm;
        private InGame_EventSystem _eventSystem;
        /// <summary>
        /// Holds the line-out state from the last CheckLineOut. It also blocks one-shot pulses
        /// while the looping warning runs.
        /// </summary>
        private bool _isWarning;

        [UsedImplicitly]
        private void OnSpawned()
        {
            _fishVm = BF_App.Ioc.GetInstance<FishViewModel>();
            _fightingVm = BF_App.Ioc.GetInstance<FightingViewModel>();
            _scoreEventVm = InGameSceneController.Ioc.GetInstance<InGame_EventSystem>().ScoreVm;
            _eventSystem = InGameSceneController.Ioc.GetInstance<InGame_EventSystem>();
        }

        public void SetTarget(Transform targetTransform)
        {
            _targetTransform = targetTransform;
        }

        public override void Show()
        {
            base.Show();
            // Show resets the label colors and refreshes position, distance and state at once.
            // That way the panel is correct on its first visible frame instead of waiting for the
            // next Update.
            _fishDistanceLabel.color = _distanceColor1;
            _fishDistanceUnitLabel.color = _distanceColor1;
            UpdateMovement();
            UpdateDistance();
            UpdateState();
        }

        private void Update()
        {
            // Nothing updates while the canvas group is partly faded or there is no target. The
            // line-out check runs only here, not in Show.
            if(_canvasGroup.alpha < 1f || _targetTransform == null)
                return;

            UpdateMovement();
            UpdateDistance();
            UpdateState();
            CheckLineOut();
        }

        private void UpdateMovement()
        {
            var rectTransform = transform.parent.rectTransform();
            var worldCamera = BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.uiCanvas.worldCamera;
            Vector2 localPoint;
            // The target is projected with the main camera, then mapped into the parent rect with
            // the UI canvas camera. The offset is added in that local space.
            var screenPoint = Camera.main.WorldToScreenPoint(_targetTransform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, worldCamera, out localPoint);
            transform.localPosition = localPoint + _offset;
        }
        private void UpdateDistance()
        {
            // Both values go through the unit converter and print with one decimal, so a converted
            // 12.345 shows as 12.3. The unit labels show the unit's string form.
            _fishDistanceLabel.text = $"{BF_Util.LenghCommonUnitConverter(_fightingVm.FishDistance, BB_GlobalData.curUnitLength):f1}";
            _lineRangeLabel.text = $"{BF_Util.LenghCommonUnitConverter(_fightingVm.FightingLineRange, BB_GlobalData.curUnitLength):f1}";
            _fishDistanceUnitLabel.text = BB_GlobalData.curUnitLength.ToString();
            _lineRangeUnitLabel.text = BB_GlobalData.curUnitLength.ToString();
        }
        private void UpdateState()
        {
            // The checks run in priority order. FishStrengthVar, TensionTieUp or FishDexVar events
            // make the fish angry. Escape or arrow events, or TensionVar, show a warning. Big
            // chance or tension hold show it tired. Otherwise HP above 0 is normal and 0 or less
            // is tired.
            if (_scoreEventVm.EventGroupIndex == FightingEvent.FishStrengthVar
                || _scoreEventVm.EventGroupIndex == FightingEvent.TensionTieUp
                || _scoreEventVm.EventGroupIndex == FightingEvent.FishDexVar)
            {
                ChangeState(_angryStateObejct);
            }
            else if (_eventSystem.IsActiveEscapeEvent
                || _eventSystem.IsActiveArrowEvent
                || _scoreEventVm.EventGroupIndex == FightingEvent.TensionVar)
            {
                ChangeState(_warningStateObejct);
            }
            else if (_eventSystem.IsActiveBigChance
                || _scoreEventVm.IsTensionHold)
            {
                ChangeState(_tiredStateObejct);
            }
            else if (_fishVm.Hp > 0)
            {
                ChangeState(_normalStateObejct);
            }
            else
            {
                ChangeState(_tiredStateObejct);
            }
        }

        private void ChangeState(GameObject stateObject)
        {
            // Each of the other three icons is switched off and the chosen one on, so exactly one
            // mood icon is active afterwards.
            if (_angryStateObejct != stateObject)
                _angryStateObejct.SetActive(false);
            if (_warningStateObejct != stateObject)
                _warningStateObejct.SetActive(false);
            if (_tiredStateObejct != stateObject)
                _tiredStateObejct.SetActive(false);
            if (_normalStateObejct != stateObject)
                _normalStateObejct.SetActive(false);

            stateObject.SetActive(true);
        }

        public void PlayDistanceTween(bool isWarning = false)
        {
            // While the looping warning runs, other pulse requests are ignored so they cannot
            // replace it.
            if (_isWarning)
                return;
            
            var distanceTweener = _distanceTransform.DOScale(_distanceTweenScale, 0.3f).SetEase(_distanceAnimationCurve);
            // A warning loops forever. Otherwise two yoyo loops scale out and back once, 0.3
            // seconds each way. The warning also uses the second color.
            if (isWarning)
                distanceTweener.SetLoops(-1, LoopType.Yoyo);
            else
                distanceTweener.SetLoops(2, LoopType.Yoyo);
            var color = isWarning ? _distanceColor2 : _distanceColor1;
            _fishDistanceLabel.color = color;
            _fishDistanceUnitLabel.color = color;
        }
        public void StopDistanceTween()
        {
            // Pausing and then rewinding every tween on the distance transform returns it to its
            // starting scale, including a looping warning.
            DOTween.Pause(_distanceTransform);
            DOTween.Rewind(_distanceTransform, true);
            _fishDistanceLabel.color = _distanceColor1;
            _fishDistanceUnitLabel.color = _distanceColor1;
        }
        private void CheckLineOut()
        {
            var oldState = _isWarning;
            // The warning turns on once the fish is at 90% or more of the line range, for example
            // 45 of 50. Only transitions act. PlayDistanceTween runs before _isWarning is set, so
            // its guard does not block the warning.
            var distanceRate = _fightingVm.FishDistance / _fightingVm.FightingLineRange;
            var newState = distanceRate >= 0.9f;
            if (!oldState && newState)
            {
                PlayDistanceTween(true);
            }
            else if (oldState && !newState)
            {
                StopDistanceTween();
            }
            _isWarning = newState;
        }
    }
}
