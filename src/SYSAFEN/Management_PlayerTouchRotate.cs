/*
 * Turns horizontal pointer drags into rotation of the player and the boat about the world Y axis
 * through the origin. DragStart records the pointer x. Each DragOn rotates both objects by the x
 * change since the last call and stores the new x. DragEnd stops further rotation. Calls are
 * expected in the order DragStart, any number of DragOn, then DragEnd.
 */
using UnityEngine;
using BaseFrame;

namespace SYSAFEN
{
	public class Management_PlayerTouchRotate : MonoBehaviour
	{
		[SerializeField]
		private float m_dragValue;
		private bool isDrag;
		private Transform boatTrans;
		private InGameSceneController _sceneController;
		private Vector3 m_oriPos;
		private Vector3 m_dragPos;
		private Vector3 m_distansPos;
		private BF_Player _playerVc;

		/// <summary>
		/// Caches the scene controller, boat transform and player, and starts out not dragging.
		/// </summary>
		void Awake()
		{
			_sceneController = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
			boatTrans = _sceneController.BoatTran;
			// 회전 시킬 플레이어
			_playerVc = BF_Singleton_MonoBehaviour<BF_Player>.Instance;

			SetDrag(false);
		}

		public void DragStart()
		{
			SetDrag(true);
			Debug.Log("Drag Check :  start");
			m_oriPos.x = Input.mousePosition.x;
		}

		public void DragOn()
		{
			Debug.Log("Drag Check : On ");

			if (isDrag)
			{
				Debug.Log(Input.mousePosition.x);

				m_dragPos.x = Input.mousePosition.x;
				// Uses the last recorded x minus the current x, so moving the pointer right gives
				// a negative value.
				m_distansPos.x = m_oriPos.x - m_dragPos.x;

				// Rotate the player
				float angle = m_distansPos.x * Mathf.Deg2Rad * m_dragValue;
				// The same angle turns both objects so they stay aligned. For example, 10 pixels
				// with m_dragValue 1 gives 10 × 0.01745 ≈ 0.1745.
				_playerVc.transform.RotateAround(Vector3.zero, Vector3.up, angle);

				// Rotate the boat
				boatTrans.transform.RotateAround(Vector3.zero, Vector3.up, angle);

                // Moves the origin to the current x so the next call rotates only by new movement.
                // Without this, each call would re-apply the full distance since the drag began.
                m_oriPos.x = m_dragPos.x;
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
