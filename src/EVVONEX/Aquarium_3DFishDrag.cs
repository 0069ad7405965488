/*
 * Turns the object named "SelectFishParent" about its Y axis while a pointer drag is active.
 * DragStart records the mouse position and turns dragging on. Each DragOn call then applies an
 * m_dragValue-degree AngleAxis turn and makes the current position the new origin. DragEnd turns
 * dragging off, and DragOn does nothing unless DragStart ran first.
 */
using UnityEngine;

namespace EVVONEX
{
    public class Aquarium_3DFishDrag : MonoBehaviour
    {
        /// <summary>
        /// Degrees turned per DragOn call; with the default of 0 nothing rotates.
        /// </summary>
        [SerializeField] private float m_dragValue = 0;

        private GameObject parentAnchorObj;

        private Vector3 m_oriPos;
        private Vector3 m_dragPos;
        private Vector3 m_distansPos;

        bool isDrag;

		private void Awake()
        {
            SetDrag(false);
        }

		private void OnEnable()
        {
            // Looked up by name on each enable.
            parentAnchorObj = GameObject.Find("SelectFishParent");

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
            if (isDrag)
            {
                m_dragPos = Input.mousePosition;

                m_distansPos = new Vector3(m_dragPos.x - m_oriPos.x, m_dragPos.y - m_oriPos.y, 0);

                float m_targetrotate_w = m_distansPos.x * Mathf.Deg2Rad;
                float m_targetrotate_s = m_distansPos.y * Mathf.Deg2Rad;

                // Quaternion.AngleAxis normalizes the axis, so the drag distance only sets its
                // sign, while the size of each turn is m_dragValue.
                if (m_oriPos.x < m_distansPos.x)
                    parentAnchorObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(0, m_targetrotate_w, 0));

                if (m_oriPos.x > m_distansPos.x)
                    parentAnchorObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(0, -m_targetrotate_w, 0));

                // Makes the next call measure from this position, so each delta covers only the
                // movement since the last call.
                m_oriPos = m_dragPos;
            }
        }

        public void DragEnd()
        {
            Debug.Log("Drag Check : End ");
            SetDrag(false);
        }

        public void SetDrag(bool _enable)
        {
            isDrag = _enable;
        }
    }
}
