/*
 * A test screen for notifications and toasts. Its buttons forward to BF_Platform to show a
 * notification popup, show a short or long toast, schedule a local push after an accumulated
 * delay, or cancel pushes. The delay in seconds builds up through BtnAddLocalPushDelayTime. The ID
 * of the most recently scheduled push is kept for CancelLocalPush.
 */
using UnityEngine;


namespace BaseFrame
{
	/// <summary>
	/// 로컬 푸쉬 알림 기능 테스트
	/// </summary>
	public class PlatformExample_LocalPush : IBaseUi
	{

		/// <summary>
		/// Holds only the latest ID returned by SetLocalPush or SetLocalPush2, so CancelLocalPush
		/// cancels just that one; earlier pushes need CancelAllLocalNotifications.
		/// </summary>
		private int localPushId;
		/// <summary>
		/// Delay in seconds. It starts at 0, grows with each add, and is not reset by Open.
		/// </summary>
		private int localPushDelayTime;

		void Awake()
		{
			InitInternalButton();
			InitInternalLabel();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}


		// 뒤로가기 버튼 리스너 등록
		public void Open()
		{
			// 뒤로가기 버튼 리스너 등록
			UiNavigation.Instance.RegisterBackEvent(BtnBack);
			this.gameObject.SetActive(true);

			this.Buttons["Button_ToastShort"].gameObject.SetActive(true);		
			this.Buttons["Button_ToastLong"].gameObject.SetActive(true);			
			SetInfo("Init");
		}

		private void SetInfo(string _info)
		{
			BF_App.DebugLog(_info);
			this.Labels["Text_Status"].text = _info;
		}


		//'뒤로가기' 버튼 리스너
		public void BtnBack()
		{
			BF_App.DebugLog("BtnBack");

			// 뒤로가기 버튼 리스너 해제
			UiNavigation.Instance.UnregisterBackEvent(BtnBack);

			this.gameObject.SetActive(false);
		}
		#region 팝업 알림

		public void ShowLocalPoup()
		{
			SetInfo("ShowLocalPoup");
			string title = "TITLE";
			string message = "NotificationPoup INFO";
			BF_Platform.Instance.ShowNotificationPoup(title, message);

		}

		public void SetToastShort()
		{
			SetInfo("SetToastShort");
			BF_Platform.Instance.Toast("Hello Toast short", 0);
		}

		public void SetToastLong()
		{
			SetInfo("SetToastLong");
			BF_Platform.Instance.Toast("Hello Toast long", 1);
		}

		public void BtnAddLocalPushDelayTime(int _addSec)
		{
			SetInfo("BtnAddLocalPushDelayTime _addSec: " + _addSec);

			localPushDelayTime += _addSec;

			this.Labels["Text_localPushDelayTime_Info"].text = string.Format("{0}sec", localPushDelayTime );
		}

		public void SetLocalPush()
		{
			SetInfo("SetLocalPush");
			string title = "TITLE";
			string message = "ShowNotificationPoup INFO";

			localPushId = BF_Platform.Instance.SetLocalPush(title, message, localPushDelayTime); 
		}

		public void SetLocalPush2()
		{
			SetInfo("SetLocalPush2");
			string title = "TITLE2";
			string message = "ShowNotificationPoup INFO2";

			// Passes a delay 2 seconds longer than SetLocalPush would: with a delay of 10, this
			// call passes 12.
			localPushId = BF_Platform.Instance.SetLocalPush(title, message, localPushDelayTime + 2); 
		}

		public void CancelLocalPush()
		{
			SetInfo("CancelLocalPush");

			BF_Platform.Instance.CancelLocalPush(localPushId);
		}

		public void CancelAllLocalNotifications()
		{
			SetInfo("CancelAllLocalNotifications");
			BF_Platform.Instance.CancelAllLocalPush();
		}
		#endregion 팝업 알림


	}



}
