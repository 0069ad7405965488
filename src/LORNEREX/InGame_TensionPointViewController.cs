/*
 * A single marker on the tension bar. It stores the normalized position the gauge uses for
 * crossing checks, and Play shows its icon, restarts the scale and fade tweens and hides the
 * marker.
 */
using EVVONEX;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LORNEREX
{
    public class InGame_TensionPointViewController : BF_ViewController
    {
        [SerializeField]
        private DOTweenAnimation _scaleTween;

        [SerializeField]
        private DOTweenAnimation _fadeTween;

        [SerializeField]
        private Image _icon;

        public float NormalizePosition { get; private set; }

        private void Start()
        {
            // The hide delay is one fifth of the fade duration; a 1-second fade gives 0.2 seconds.
            // The icon starts transparent until Play.
            HideDelay = _fadeTween.duration * 0.2f;
            
            _icon.SetAlpha(0);
        }

        public void Play()
        {
            _icon.SetAlpha(1);
            _scaleTween.DORestart();
            _fadeTween.DORestart();
            Hide();
        }

        public void AddFadeCompleteListener(UnityAction action)
        {
            // The listener is attached to the fade tween's complete callback.
            _fadeTween.AddOnComplete(action);
        }

        public void SetPosition(float position, float normalPosition)
        {
            transform.SetLocalPositionX(position);
            NormalizePosition = normalPosition;
        }
    }
}
