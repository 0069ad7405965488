/*
 * Rotates m_lureParentAnckerObj as the pointer drags. DragStart records Input.mousePosition, each
 * DragOn call rotates by m_dragValue degrees about axes picked from the movement, and DragEnd
 * stops the drag. The calls must come in that order, because DragOn does nothing but log while the
 * drag flag is off.
 */
using UnityEngine;

namespace EVVONEX {
	public class TackleBox_LureTouch : MonoBehaviour {

		/// <summary>
		/// This is the angle in degrees applied by each matching branch on each DragOn call, set in
		/// the inspector.
		/// </summary>
		[SerializeField]
		float m_dragValue;
		public GameObject m_lureParentAnckerObj;

		Vector3 m_oriPos;
		Vector3 m_dragPos;		
		Vector3 m_distansPos;


		bool isDrag = false;

		void Awake()
		{
			SetDrag(false);
		}

		public void DragStart()
		{
			SetDrag(true);	

			Debug.Log ("Drag Check :  start");

			m_oriPos = Input.mousePosition;
			
		}
		
		public void DragOn()
		{
			Debug.Log ("Drag Check : On ");
			if (isDrag)
			{
				m_dragPos = Input.mousePosition;				
				// Each branch compares the previous position with this delta. For example, origin
				// (100,200) and pointer (110,190) give delta (10,-10), so only the last branch
				// fits and its axis is (-y,-x,0).
				m_distansPos = new Vector3 (m_dragPos.x - m_oriPos.x , m_dragPos.y - m_oriPos.y, 0);

				float x = m_distansPos.x * Mathf.Deg2Rad;
				float y = m_distansPos.y * Mathf.Deg2Rad;


				if(Mathf.Approximately(m_oriPos.x, m_distansPos.x) && m_oriPos.y < m_distansPos.y)
				{
					m_lureParentAnckerObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(y,0,0));
				}
				if(Mathf.Approximately(m_oriPos.x, m_distansPos.x) && m_oriPos.y > m_distansPos.y)
				{
					m_lureParentAnckerObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(-y,0,0));
				}
				
				if(Mathf.Approximately(m_oriPos.y, m_distansPos.y) && m_oriPos.x < m_distansPos.x)
				{
					m_lureParentAnckerObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(0,-x,0));
				}
				if(Mathf.Approximately(m_oriPos.y, m_distansPos.y) && m_oriPos.x > m_distansPos.x)
				{
					m_lureParentAnckerObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(0,x,0));
				}


				if(m_oriPos.x < m_distansPos.x && m_oriPos.y < m_distansPos.y)
				{ 
					m_lureParentAnckerObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(y,x,0));
				}
				if(m_oriPos.x < m_distansPos.x && m_oriPos.y > m_distansPos.y)
				{ 
					m_lureParentAnckerObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(-y,x,0));
				}
				if(m_oriPos.x > m_distansPos.x && m_oriPos.y < m_distansPos.y)
				{
					m_lureParentAnckerObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(y,-x,0));
				}
				if(m_oriPos.x > m_distansPos.x && m_oriPos.y > m_distansPos.y)
				{
					m_lureParentAnckerObj.transform.rotation *= Quaternion.AngleAxis(m_dragValue, new Vector3(-y,-x,0));
				}
				// Moving the origin makes the next delta count only the motion since this call.
				m_oriPos = m_dragPos;
			}
			
		}
		
		public void DragEnd()
		{
			Debug.Log ("Drag Check : End ");
			SetDrag(false);		
		}
		
		public void SetDrag(bool _enable)
		{
			isDrag = _enable;
		}
	}
}
