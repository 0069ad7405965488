/*
 * Shows a combo count as a banner, plays a count sound and remembers the last count shown. The
 * banner pops from half size to full over 0.2 s with an overshoot, then fades out during its last
 * 0.3 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    /// <summary>
    /// The reel combo banner: PlayAnimation(n) shows "n COMBO", pops it in and fades it out.
    /// </summary>
    public class InGame_SpinComboViewController : MonoBehaviour
    {
        private const float ShowTime = 0.8f;

        [SerializeField] private Text _comboText;
        [SerializeField] private CanvasGroup _canvasGroup;

        public int LastCombo { get; private set; }

        public void PlayAnimation(int combo)
        {
            LastCombo = combo;
            _comboText.text = string.Format("{0} COMBO", combo);

            // Killing running tweens lets a new combo restart from half size and full alpha even
            // in the middle of the previous animation.
            transform.DOKill();
            _canvasGroup.DOKill();
            transform.localScale = Vector3.one * 0.5f;
            _canvasGroup.alpha = 1f;

            transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
            // The delay is 0.8 − 0.3 = 0.5 s, so the fade ends exactly at ShowTime.
            _canvasGroup.DOFade(0f, 0.3f).SetDelay(ShowTime - 0.3f);
            BaseFrame.BF_Sound.Instance.PlayEffect("FX_UI_Count");
        }
    }
}
