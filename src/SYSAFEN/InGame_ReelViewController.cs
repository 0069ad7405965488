using System;
using BaseFrame;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    /// <summary>
    /// The reel of the fight screen. While shown, it reads the pointer every frame and hands it to
    /// its reel trigger (hold = reel in, release = reel out) and to its arrow trigger (the
    /// direction prompt). ReelIn turns the handle and returns the degrees turned, which
    /// ReelViewModel.TurnReel counts toward full rotations.
    /// </summary>
    public class InGame_ReelViewController : ViewController
    {
        public enum AnimStyle
        {
            Style01,
            Style02,
            Style03,
        }

        [SerializeField] private InGame_ReelEventTrigger _reelEventTrigger;
        [SerializeField] private InGame_ArrowEventTrigger _arrowEventTrigger;
        [SerializeField] private RectTransform _reelGroup;
        [SerializeField] private RectTransform _reelHandle;
        [SerializeField] private GameObject _reelEffect;

        /// <summary>Degrees the handle turns back per unit of reel-out power.</summary>
        private const float ReelOutRatio = 0.5f;

        public InGame_ReelEventTrigger GetReelEventTrigger()
        {
            return _reelEventTrigger;
        }

        public InGame_ArrowEventTrigger GetArrowEventTrigger()
        {
            return _arrowEventTrigger;
        }

        public override void Show()
        {
            base.Show();
            VisibleReel(true);
            StopReelEffect();
            _reelEventTrigger.SetDownTrigger(false);
        }

        public override void Hide()
        {
            base.Hide();
            StopReelEffect();
            _arrowEventTrigger.EndEvent();
        }

        private void Update()
        {
            if (!IsVisible)
                return;

            bool pressed = Input.GetMouseButton(0);
            _arrowEventTrigger.Process(pressed, Input.mousePosition);
            _reelEventTrigger.Process(pressed);
        }

        /// <summary>Turns the handle by power degrees and returns the whole degrees turned.</summary>
        public int ReelIn(float power)
        {
            _reelHandle.Rotate(Vector3.forward, -power);
            return Mathf.RoundToInt(power);
        }

        /// <summary>Line runs out: the handle slips back a little.</summary>
        public void ReelOut(float power)
        {
            _reelHandle.Rotate(Vector3.forward, power * ReelOutRatio);
        }

        public void PlayReelEffect()
        {
            if (!_reelEffect.activeSelf)
                _reelEffect.SetActive(true);
        }

        public void StopReelEffect()
        {
            if (_reelEffect.activeSelf)
                _reelEffect.SetActive(false);
        }

        public void VisibleReel(bool visible)
        {
            _reelGroup.gameObject.SetActive(visible);
        }

        /// <summary>A punch of the reel; the higher the style, the stronger.</summary>
        public void PlayReelAnimation(AnimStyle style)
        {
            CompleteReelAnimation();
            float strength = 0.1f * ((int)style + 1);
            _reelGroup.DOPunchScale(Vector3.one * strength, 0.3f, 6, 0.5f);
        }

        public void CompleteReelAnimation()
        {
            _reelGroup.DOComplete();
            _reelGroup.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Hold/release of the reel, raised every frame while the reel is shown. SetDownTrigger(true)
    /// keeps it held (the big chance hit) whatever the pointer does.
    /// </summary>
    public class InGame_ReelEventTrigger : MonoBehaviour
    {
        public Action onReelIn;
        public Action onReelOut;

        private bool _downTrigger;

        public bool IsDown { get; private set; }

        public void SetDownTrigger(bool down)
        {
            _downTrigger = down;
        }

        public void Process(bool pressed)
        {
            IsDown = pressed || _downTrigger;
            if (IsDown)
                onReelIn.CallSafe();
            else
                onReelOut.CallSafe();
        }
    }

    /// <summary>
    /// The direction (arrow) prompt: after StartEvent the player drags the pointer the asked way
    /// (SuccessDragDistance pixels while held) or presses the matching arrow key; that raises
    /// onSuccessEvent once. Pause/Resume only freeze the prompt's animation.
    /// </summary>
    public class InGame_ArrowEventTrigger : MonoBehaviour
    {
        public const float SuccessDragDistance = 100f;

        [SerializeField] private RectTransform _indicator;

        public Action onSuccessEvent;

        private bool _pressedBefore;
        private Vector3 _dragStart;

        public bool IsActiveEvent { get; private set; }
        public bool IsPaused { get; private set; }
        public ArrowEventType EventType { get; private set; }

        public void StartEvent(ArrowEventType eventType)
        {
            EventType = eventType;
            IsActiveEvent = true;
            IsPaused = false;
            _pressedBefore = false;

            _indicator.gameObject.SetActive(true);
            _indicator.localScale = new Vector3(eventType == ArrowEventType.Left ? -1f : 1f, 1f, 1f);
            _indicator.anchoredPosition = Vector2.zero;
            _indicator.DOKill();
            _indicator.DOAnchorPosX(eventType == ArrowEventType.Left ? -40f : 40f, 0.4f).SetLoops(-1, LoopType.Yoyo);
        }

        public void EndEvent()
        {
            IsActiveEvent = false;
            IsPaused = false;
            _indicator.DOKill();
            _indicator.gameObject.SetActive(false);
        }

        public void Pause()
        {
            IsPaused = true;
            _indicator.DOPause();
        }

        public void Resume()
        {
            IsPaused = false;
            _indicator.DOPlay();
        }

        public void Process(bool pressed, Vector3 pointer)
        {
            if (!IsActiveEvent)
            {
                _pressedBefore = pressed;
                return;
            }

            bool success = Input.GetKeyDown(EventType == ArrowEventType.Left ? KeyCode.LeftArrow : KeyCode.RightArrow);

            if (pressed && !_pressedBefore)
                _dragStart = pointer;
            if (pressed && _pressedBefore)
            {
                float dx = pointer.x - _dragStart.x;
                success |= EventType == ArrowEventType.Left ? dx <= -SuccessDragDistance : dx >= SuccessDragDistance;
            }
            _pressedBefore = pressed;

            if (success)
            {
                // One success per prompt; the event system ends the prompt afterwards.
                IsActiveEvent = false;
                onSuccessEvent.CallSafe();
            }
        }
    }
}
