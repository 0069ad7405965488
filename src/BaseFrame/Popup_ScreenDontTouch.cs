/*
 * Popup component whose Open and Close only write a log line, while its Awake and OnDisable hooks
 * do nothing.
 */
namespace BaseFrame
{
	using UnityEngine;

	public class Popup_ScreenDontTouch : MonoBehaviour
	{
		private void Awake()
		{
		}

		private void OnDisable()
		{
		}

		public void Open()
		{
			Debug.Log("[Popup_ScreenDontTouch] Open");
		}

		public void Close()
		{
			Debug.Log("[Popup_ScreenDontTouch] Close");
		}
	}
}
