/*
 * Drives a chance-event view from a trigger's three events. Entering fades in the activation
 * effect and restarts its tween, exiting pauses it and fades it out, and activation resizes the
 * arrow mask from how far the ball has moved. Handlers are subscribed in OnEnable and removed in
 * OnDisable, so they run only while the object is enabled. Awake records the starting mask size
 * and ball position that the resizing measures from.
 */
using DG.Tweening;
using UnityEngine;

namespace SYSAFEN
{
    public class BigChanceEventViewController : BaseFrame.ViewController
    {
        [SerializeField] private BigChanceEventTrigger _eventTrigger;
        [SerializeField] private RectTransform _arrowMask;
        [SerializeField] private RectTransform _ball;

        [SerializeField] private DOTweenAnimation _ballTween;
        [SerializeField] private DOTweenAnimation _activationEffectTween;
        
        private CanvasGroup _activationCanvasGroup;

        private Vector2 _originalMaskSize;
        private Vector2 _originalBallPosition;

        protected override void Awake()
        {
            base.Awake();
            
            _originalMaskSize = _arrowMask.sizeDelta;
            _originalBallPosition = _ball.anchoredPosition;

            _activationCanvasGroup = _activationEffectTween.GetComponent<CanvasGroup>();
        }

        private void OnEnable()
        {
            _eventTrigger.onActive += OnEventTriggerActive;
            _eventTrigger.onEnter += OnEventEnter;
            _eventTrigger.onExit += OnEventExit;
        }

        private void OnDisable()
        {
            _eventTrigger.onActive -= OnEventTriggerActive;
            _eventTrigger.onEnter -= OnEventEnter;
            _eventTrigger.onExit -= OnEventExit;

        }

        /// <summary>
        /// Restarting the ball tween at unit scale makes each showing start its animation from the
        /// beginning.
        /// </summary>
        public override void Show()
        {
            base.Show();
            
            _ballTween.transform.localScale = Vector3.one;
            _ballTween.DORestart();
        }

        public override void Hide()
        {
            base.Hide();

            // Setting alpha to zero directly, instead of fading, leaves the effect invisible the
            // next time the view is shown.
            _activationCanvasGroup.alpha = 0.0f;
            _activationEffectTween.DOPause();
        }

        public BigChanceEventTrigger GetEventTrigger()
        {
            return _eventTrigger;
        }

        /// <summary>
        /// The active flag is not read. The mask height shrinks by how far the ball has dropped
        /// below its start: with a start y of 0 and a ball at -40, 40 is cut from the original
        /// height. A ball above its start makes the mask taller.
        /// </summary>
        private void OnEventTriggerActive(bool active)
        {
            var newMaskHeight = _originalBallPosition.y - _ball.anchoredPosition.y;
            var newMaskSize = _originalMaskSize;
            newMaskSize.y -= newMaskHeight;
            _arrowMask.sizeDelta = newMaskSize;
        }

        private void OnEventEnter()
        {
            _activationCanvasGroup.DOFade(1f, 0.1f);
            _activationEffectTween.DORestart();
        }

        private void OnEventExit()
        {
            _activationEffectTween.DOPause();
            _activationCanvasGroup.DOFade(0.0f, 0.1f);
        }
    }
}
