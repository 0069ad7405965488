using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// The lure in the fishing scene: hangs from a target (the rod's last guide) or, with no target, stays where
    /// it was cast. Init puts it back where the scene placed it.
    /// </summary>
    public class BF_Lure : BF_Singleton_MonoBehaviour<BF_Lure>
    {
        private Transform m_target;
        private Vector3 m_startLocalPosition;
        private Quaternion m_startLocalRotation = Quaternion.identity;

        public Transform Target { get { return m_target; } }

        protected override void Awake()
        {
            base.Awake();
            m_startLocalPosition = transform.localPosition;
            m_startLocalRotation = transform.localRotation;
        }

        /// <summary>Back to the start place, held by nothing.</summary>
        public void Init()
        {
            m_target = null;
            transform.localPosition = m_startLocalPosition;
            transform.localRotation = m_startLocalRotation;
        }

        /// <summary>Hangs the lure from target (it follows it); null lets it go where it is.</summary>
        public void SetTarget(Transform target)
        {
            m_target = target;
            if (m_target != null)
                transform.position = m_target.position;
        }

        private void LateUpdate()
        {
            if (m_target != null)
                transform.position = m_target.position;
        }
    }
}
