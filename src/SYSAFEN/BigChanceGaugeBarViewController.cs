/*
 * Renders a chance gauge with three fill images. Gauge1 jumps to each new value, gauge2 trails it
 * and catches up through a coroutine after rises, and gauge3 and the pin follow drops and the full
 * state set by ActiveBigChance. Show clears all fills and hides the glow and pin, and Hide stops
 * the catch-up. One coroutine handle is kept, so a rise during a running fill is chased rather
 * than restarted.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class BigChanceGaugeBarViewController : BaseFrame.ViewController
    {
        [SerializeField] private RectTransform _bigChanceBar;
        [SerializeField] private GameObject _bigChanceBarGlow;
        
        [SerializeField] private Image _bigChanceBarGauge1;
        [SerializeField] private Image _bigChanceBarGauge2;
        [SerializeField] private Image _bigChanceBarGauge3;
        [SerializeField] private RectTransform _bigChanceBarPin;
        
        [SerializeField] private DOTweenAnimation _bigChanceGainTween;

        private InGame_EventSystem _eventSystem;
        
        private Coroutine _bigChanceSlowGaugeCoroutine;

        private Vector2 _initBigChanceBarPosition;

        private void Awake()
        {
            _initBigChanceBarPosition = _bigChanceBar.anchoredPosition;
        }

        /// <summary>
        /// Must run before SetBigChanceValue, which reads the event system's view model through
        /// _eventSystem.
        /// </summary>
        public void Construct()
        {
            _eventSystem = InGameSceneController.Ioc.GetInstance<InGame_EventSystem>();
        }

        public override void Show()
        {
            base.Show();
            _bigChanceBarGlow.SetActive(false);
            _bigChanceBarPin.gameObject.SetActive(false);
            _bigChanceBarGauge1.fillAmount = 0.0f;
            _bigChanceBarGauge2.fillAmount = 0.0f;
            _bigChanceBarGauge3.fillAmount = 0.0f;
        }

        public override void Hide()
        {
            base.Hide();
            StopSlowFillGauge();
        }

        /// <summary>
        /// Stops any catch-up fill and snaps the trailing gauge2 to gauge1. It then brings the bar
        /// to the front and slides it 34 units up over half a second, since subtracting (0, -34)
        /// adds 34 to y.
        /// </summary>
        public void PlayForward()
        {
            StopSlowFillGauge();
            _bigChanceBarGauge2.fillAmount = _bigChanceBarGauge1.fillAmount;
            _bigChanceBar.SetAsLastSibling();
            _bigChanceBar.DOAnchorPos(_initBigChanceBarPosition - new Vector2(0, -34f), 0.5f);
            _bigChanceBarGlow.SetActive(false);
        }

        public void PlayBackward()
        {
            _bigChanceBar.DOAnchorPos(_initBigChanceBarPosition, 0.5f);
            _bigChanceBarGlow.SetActive(false);
        }

        public void ActiveBigChance()
        {
            _bigChanceBarGlow.SetActive(true);
            _bigChanceBarGauge3.fillAmount = 1.0f;
            // The pin maps a fill of 0 to 1 onto an x of -300 to 300, so a full gauge puts it at
            // 300 and a fill of 0.5 puts it at 0.
            var pinPosition = new Vector3(600f * _bigChanceBarGauge3.fillAmount - 300f, 0);
            _bigChanceBarPin.gameObject.SetActive(true);
            _bigChanceBarPin.anchoredPosition = pinPosition;
            
            BaseFrame.BF_Sound.Instance.PlayEffect("FX_Alarm_3", 0f);
            BaseFrame.BF_Sound.Instance.PlayEffect("Voice_BigChance", 0f);
        }

        public void HidePin()
        {
            _bigChanceBarPin.gameObject.SetActive(false);
        }

        public void SetBigChanceValue(float value)
        {
            // The bonus flag is consumed here: it plays the gain tween once, and it is cleared on
            // every call, bonus or not.
            if (_eventSystem.BigChanceEventVm.IsLastGainByBonus)
            {
                _bigChanceGainTween.DORestart();
            }
            _eventSystem.BigChanceEventVm.IsLastGainByBonus = false;
            
            // A drop or an equal value moves all three gauges and the pin at once. For example,
            // going from 0.8 to 0.3 sets each fill to 0.3 and the pin x to -120.
            if (_bigChanceBarGauge1.fillAmount >= value)
            {
                _bigChanceBarGauge1.fillAmount = value;
                _bigChanceBarGauge2.fillAmount = value;
                _bigChanceBarGauge3.fillAmount = value;
                var pinPosition = new Vector3(600f * _bigChanceBarGauge3.fillAmount - 300f, 0);
                _bigChanceBarPin.anchoredPosition = pinPosition;
            }
            else
            {
                // A rise always leaves the trailing bar behind, so the slow fill starts unless one
                // is running; a running fill keeps chasing the new value.
                _bigChanceBarGauge1.fillAmount = value;
                if (_bigChanceSlowGaugeCoroutine == null)
                {
                    StopSlowFillGauge();
                    _bigChanceSlowGaugeCoroutine = StartCoroutine(CoSlowFillGauge());
                }
            }
        }

        /// <summary>
        /// After a one-second pause, gauge2 climbs 0.01 per step until it reaches gauge1, and each
        /// wait lasts at least a frame; going from 0.2 to 0.5 takes about 30 steps. The final
        /// assignment removes any overshoot from the last step, and clearing the handle lets the
        /// next rise start a new fill.
        /// </summary>
        private IEnumerator CoSlowFillGauge()
        {
            yield return new WaitForSeconds(1f);

            while (_bigChanceBarGauge2.fillAmount < _bigChanceBarGauge1.fillAmount)
            {
                _bigChanceBarGauge2.fillAmount += 0.01f;
                yield return new WaitForSeconds(0.001f);
            }
            _bigChanceBarGauge2.fillAmount = _bigChanceBarGauge1.fillAmount;
            _bigChanceSlowGaugeCoroutine = null;
        }

        private void StopSlowFillGauge()
        {
            if (_bigChanceSlowGaugeCoroutine == null)
                return;
            
            StopCoroutine(_bigChanceSlowGaugeCoroutine);
            _bigChanceSlowGaugeCoroutine = null;
        }
    }
}
