/*
 * Rotates a shared anchor object about the Y axis while the pointer is dragged. DragStart arms the
 * flag and records the pointer position, each DragOn turns the anchor by one step and moves the
 * reference point, and DragEnd disarms the flag. DragOn does nothing unless DragStart ran first.
 */
using UnityEngine;
using SYSAFEN;

namespace BaseFrame
{
    public class Aquarium_3DFishDrag : MonoBehaviour
    {
        [SerializeField]
        private float m_dragValue;
        /// <summary>
        /// Looked up by name on every enable, so an active object named SelectFishParent must exist
        /// at that moment or DragOn has nothing to rotate.
        /// </summary>
        private GameObject parentAnchorObj;

        private Vector3 m_oriPos; // 터치 했을때
        private Vector3 m_dragPos; // Ondrag
        private Vector3 m_distansPos; // 마지막 마우스 포지션
        bool isDrag;

        private void Awake()
        {
            SetDrag(false);
        }

        private void OnEnable()
        {
            parentAnchorObj = GameObject.Find("SelectFishParent");
        }

        public void DragStart()
        {
            SetDrag(true);
            Debug.Log("Drag Check :  start");
            m_oriPos = Input.mousePosition; // 이동 시작 포지션의 플레이어 위치.
        }

        public void DragOn()
        {
            Debug.Log("Drag Check : On ");
            if (isDrag)
            {
                m_dragPos = Input.mousePosition; // 현재 마우스 Pos
                m_distansPos = new Vector3(m_dragPos.x - m_oriPos.x, m_dragPos.y - m_oriPos.y, 0); // 마우스 이동방향.
                float YRadian = m_distansPos.x * 0.017453292f;

                // Y 방향 회전.
                if (m_oriPos.x < m_distansPos.x) // 오른쪽?
                {
                    // m_dragValue is the step angle in degrees for each call. The axis is only
                    // ever (0, ±YRadian, 0), so the sign of its Y component picks the spin
                    // direction.
                    parentAnchorObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(0f, YRadian, 0f));
                }
                if (m_oriPos.x > m_distansPos.x) // 왼쪽?
                {
                    parentAnchorObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(0f, -YRadian, 0f));
                }
                // Moving the reference to the current pointer makes the next call measure movement
                // since this call, not since DragStart.
                m_oriPos = m_dragPos; // 마우스 이동 시작 포지션 갱신.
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
