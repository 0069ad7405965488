using BaseFrame;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    /// <summary>
    /// A damage number over the fish (pool Effect "DamageText" / "BigDamageText"): shows the
    /// value, floats up while fading, and goes back to the pool after LifeTime.
    /// </summary>
    public class DamageText : MonoBehaviour
    {
        public const float LifeTime = 0.8f;
        private const float RiseDistance = 80f;

        [SerializeField] private Text _text;
        [SerializeField] private CanvasGroup _canvasGroup;

        public int Value { get; private set; }

        public void SetDamage(int damage)
        {
            Value = damage;
            _text.text = damage.ToString();

            transform.DOKill();
            _canvasGroup.DOKill();
            _canvasGroup.alpha = 1f;

            transform.DOLocalMoveY(transform.localPosition.y + RiseDistance, LifeTime).SetEase(Ease.OutQuad);
            _canvasGroup.DOFade(0f, LifeTime * 0.5f).SetDelay(LifeTime * 0.5f);

            BF_PoolManager.Instance.Despawn(BF_PoolManager.ePoolMgrCategory.Effect, transform, LifeTime);
        }
    }
}
