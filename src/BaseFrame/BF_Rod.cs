using System.Collections.Generic;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// The rod in the fishing scene: its line guides (butt to tip) and its bend, which follows the fish's side
    /// (direction -1..1) and the line tension (0..1). The bend turns each guide more toward the tip.
    /// </summary>
    public class BF_Rod : BF_Singleton_MonoBehaviour<BF_Rod>
    {
        [SerializeField] private List<Transform> _guides = new List<Transform>();
        [SerializeField] private Animator _animator;
        /// <summary>Bend of the tip guide at full tension, in degrees.</summary>
        [SerializeField] private float _maxBendAngle = 30f;

        private readonly Dictionary<Transform, Quaternion> m_baseRotations = new Dictionary<Transform, Quaternion>();

        public float Direction { get; private set; }
        public float Tension { get; private set; }

        /// <summary>The line guides, butt to tip (the last is the tip).</summary>
        public List<Transform> GetGuides()
        {
            _guides.RemoveAll(g => g == null);
            return _guides;
        }

        public void SetBending(float direction, float tension)
        {
            Direction = Mathf.Clamp(direction, -1f, 1f);
            Tension = Mathf.Clamp01(tension);

            if (_animator != null)
            {
                _animator.SetFloat("Direction", Direction);
                _animator.SetFloat("Tension", Tension);
            }

            var guides = GetGuides();
            for (int i = 0; i < guides.Count; i++)
            {
                var guide = guides[i];
                Quaternion baseRotation;
                if (!m_baseRotations.TryGetValue(guide, out baseRotation))
                    m_baseRotations[guide] = baseRotation = guide.localRotation;
                // Down with the tension, sideways with the fish's side; more toward the tip.
                float share = (i + 1f) / guides.Count;
                float down = _maxBendAngle * Tension * share;
                float side = _maxBendAngle * Direction * Tension * share;
                guide.localRotation = baseRotation * Quaternion.Euler(down, side, 0f);
            }
        }
    }
}
