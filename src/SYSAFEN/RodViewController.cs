using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// The rod in the player's hands. SetBending bends it toward the fish (angle -1 left .. 1
    /// right) as far as the line tension (0..1) pulls; SetNormalAnimation puts it back straight.
    /// The animator gets the same values as "Angle" and "Tension".
    /// </summary>
    public class RodViewController : MonoBehaviour
    {
        [SerializeField] private Animator _animator;
        [SerializeField] private Transform _tip;

        /// <summary>Largest bend of the tip, in degrees, at full tension.</summary>
        [SerializeField] private float _maxBend = 45f;

        public float Angle { get; private set; }
        public float Tension { get; private set; }

        public void SetBending(float angle, float tension)
        {
            Angle = Mathf.Clamp(angle, -1f, 1f);
            Tension = Mathf.Clamp01(tension);

            _animator.SetFloat("Angle", Angle);
            _animator.SetFloat("Tension", Tension);
            _tip.localRotation = Quaternion.Euler(Tension * _maxBend, Angle * _maxBend * 0.5f, 0f);
        }

        public void SetNormalAnimation()
        {
            Angle = 0f;
            Tension = 0f;
            _animator.SetFloat("Angle", 0f);
            _animator.SetFloat("Tension", 0f);
            _animator.Play("Normal");
            _tip.localRotation = Quaternion.identity;
        }
    }
}
