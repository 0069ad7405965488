/*
 * A test screen for ads. Open registers the back handler and shows the panel, and the buttons
 * forward to BF_Platform to show an interstitial or manage one banner. The banner buttons share
 * the bannerID field, so hide, show and destroy act on whichever banner the last create call
 * returned.
 */
using UnityEngine;


namespace BaseFrame
{
	/// <summary>
	/// 광고 테스트 UI
	/// </summary>
	public class PlatformExample_Advertise : IBaseUi
	{
		public TextAnchor bannerAnchor;
		private int bannerID;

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

		#region 광고

		public void BtnLoadAndShowInterstitialAd()
		{
			BF_Platform.Instance.LoadAndShowInterstitialAd();
		}

		public void BtnCreateAndShowBanner()
		{
			bannerID = BF_Platform.Instance.CreateAndShowBanner(bannerAnchor);
		}

		public void BtnHideBanner()
		{
			BF_Platform.Instance.HideBanner(bannerID);
		}

		public void BtnShowBanner()
		{
			BF_Platform.Instance.ShowBanner(bannerID);
		}

		public void BtnDestroyBanner()
		{
			BF_Platform.Instance.DestroyBanner(bannerID);
			// Reset after destroy so that later hide or show presses pass 0 instead of the
			// destroyed banner's ID.
			bannerID = 0;
		}
		#endregion
	}
}
