/*
 * Shows one marker on the tension gauge and keeps both its local x in pixels and its 0-to-1 gauge
 * value for crossing checks. On a hit it shows the icon, restarts its scale and fade tweens and
 * hides the marker.
 */
using BaseFrame;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class InGame_TensionPointViewController : ViewController
    {
        [SerializeField] private DOTweenAnimation _scaleTween;
        [SerializeField] private DOTweenAnimation _fadeTween;
        [SerializeField] private Image _icon;

        public float NormalizePosition { get; private set; }

        private void Start()
        {
            // HideDelay is set to a fifth of the fade duration. The icon stays transparent until
            // Play.
            HideDelay = _fadeTween.duration * 0.2f;
            _icon.SetAlpha(0f);
        }

        public void Play()
        {
            _icon.SetAlpha(1f);
            _scaleTween.DORestart(false);
            _fadeTween.DORestart(false);
            Hide();
        }
        public void AddFadeCompleteListener(UnityAction action)
        {
            _fadeTween.AddOnComplete(action);
        }
        public void SetPosition(float position, float normalPosition)
        {
            transform.SetLocalPositionX(position);
            NormalizePosition = normalPosition;
        }
    }
}
