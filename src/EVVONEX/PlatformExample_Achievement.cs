/*
 * A test screen for achievements. Open registers the back handler, shows the panel and resets the
 * progress rate to 0. The buttons forward to BF_Platform to show, reset, unlock or increment an
 * achievement picked by index from BF_Define.aAcievementID. The increment amount is the rate that
 * BtnIncreaseAchieveRate accumulates.
 */
using UnityEngine;


namespace BaseFrame
{
	/// <summary>
	/// 구글 도전과제 기능 테스트
	/// </summary>
	public class PlatformExample_Achievement : IBaseUi
	{
		/// <summary>
		/// Progress value passed to IncrementAchievement. It is reset on each Open and wraps to 0
		/// once it passes 100.
		/// </summary>
		private int achieveRate;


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
			achieveRate = 0;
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

		public void BtnShowAchievement()
		{
			BF_Platform.Instance.ShowAchievement();
		}

		public void BtnResetAchievement()
		{
			BF_Platform.Instance.ResetAchievement();
		}

		public void BtnUnLockAchievement(int _index)
		{
			// _index must lie within aAcievementID's bounds, or the array access throws
			// IndexOutOfRangeException.
			string achievementID = BF_Define.aAcievementID[_index];
			BF_Platform.Instance.UnlockAchievement(achievementID);
		}

		public void BtnIncrementAchievement(int _index)
		{
			string achievementID = BF_Define.aAcievementID[_index];
			BF_Platform.Instance.IncrementAchievement(achievementID, achieveRate);
		}

		public void BtnIncreaseAchieveRate(int _addRate)
		{
			achieveRate += _addRate;

			// Passing 100 restarts at 0 rather than clamping: at 90, adding 20 gives 110, which
			// becomes 0, while exactly 100 is kept.
			if (achieveRate > 100)
			{
				achieveRate = 0;
			}

			this.Labels["Text_AchieveRate_Info"].text = string.Format("진행률 {0}%", achieveRate);
		}

	}

}
