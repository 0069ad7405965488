/*
 * Rotates a lure model by dragging. DragStart records the pointer position and enables dragging.
 * Each DragOn turns m_lureTrans around its parent's position by the pointer movement since the
 * previous call, and DragEnd stops the rotation. Both transforms are not serialized and must be
 * assigned before a drag.
 */
using UnityEngine;

namespace BaseFrame
{
    public class TackleBox_LureTouch : MonoBehaviour
    {
        /// <summary>
        /// Scale from pointer pixels to rotation. The pixel delta is multiplied by Deg2Rad and by
        /// this value, and RotateAround reads the result as degrees.
        /// </summary>
        [SerializeField]
        private float m_dragValue;
        [System.NonSerialized]
        public Transform m_lureTrans = null;
        [System.NonSerialized]
        public Transform m_lureParentTrans = null;

        private Vector3 m_oriPos = Vector3.zero;
        private Vector3 m_dragPos = Vector3.zero;
        private Vector3 m_distansPos = Vector3.zero;

        private bool isDrag = false;

        void Awake()
        {
            SetDrag(false);
        }

        public void DragStart()
        {
            SetDrag(true);
            Debug.Log("Drag Check :  start");
            m_oriPos = Input.mousePosition;
        }

        public void DragOn()
        {
            Debug.Log("Drag Check : On ");
            // Calls made outside a drag only log; nothing rotates.
            if (isDrag)
            {
                m_dragPos = Input.mousePosition;
                m_distansPos = new Vector3(m_oriPos.x - m_dragPos.x, m_oriPos.y - m_dragPos.y, 0.0f);
            
                // Example: the pointer moves 10 pixels left with m_dragValue 5, giving 10 ×
                // 0.01745 × 5 ≈ 0.87 degrees about world up. Moving up makes y negative, so the
                // negated zVec turns the lure by a positive angle about world forward.
                var xVec = m_distansPos.x * Mathf.Deg2Rad * m_dragValue;
                var zVec = m_distansPos.y * Mathf.Deg2Rad * m_dragValue;
                
                m_lureTrans.transform.RotateAround(m_lureParentTrans.position, Vector3.up, xVec);
                m_lureTrans.transform.RotateAround(m_lureParentTrans.position, Vector3.forward, -zVec);

                // Resetting the origin makes each call apply only the step since the last call,
                // rather than the whole drag again.
                m_oriPos = m_dragPos;
            }

        }

        public void DragEnd()
        {
            Debug.Log("Drag Check : End ");
            SetDrag(false);
            
        }

        /// <summary>
        /// 드래그 여부 셋팅.
        /// </summary>
        public void SetDrag(bool _enable)
        {
            isDrag = _enable;
        }
    }
}
