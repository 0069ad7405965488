/*
 * Runs a leaderboard test panel. Open registers the back handler, shows the panel and fills its
 * labels. The buttons show leaderboards or submit the local score through the platform singleton,
 * whose callbacks report the result in the status label.
 */
using System;
using UnityEngine;
namespace BaseFrame
{
	public class PlatformExample_Leaderboard : IBaseUi
	{
		public int score = 100;

		private void Awake()
		{
			this.InitInternalButton();
			this.InitInternalLabel();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		public void Open()
		{
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(new Action(this.BtnBack));
			base.gameObject.SetActive(true);
			this.SetInfo("Init");
			this.RefleshScore();
		}

		private void SetInfo(string _info)
		{
			BF_App.DebugLog(_info);
			this.Labels["Text_Status"].text = _info;
		}

		public void BtnBack()
		{
			BF_App.DebugLog("BtnBack");
			// A new delegate for the same target and method compares equal to the one registered
			// in Open.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(new Action(this.BtnBack));
			base.gameObject.SetActive(false);
		}

		public void BtnShowLeaderBoard()
		{
			BF_Singleton_MonoBehaviour<BF_Platform>.Instance.ShowLeaderboard();
		}

		public void BtnShowLeaderBoard(int _index)
		{
			// _index must fall within aLeaderBoardID or the lookup throws.
			string text = BF_Define.aLeaderBoardID[_index];
			BF_Singleton_MonoBehaviour<BF_Platform>.Instance.ShowLeaderboardByID(text);
		}

		public void BtnSubmitScore(int _index)
		{
			string text = BF_Define.aLeaderBoardID[_index];
			this.SetInfo("submit id: " + text);
			BF_Singleton_MonoBehaviour<BF_Platform>.Instance.SubmitScore(text, this.score, new Action(this.DidSubmitScoreComplete), new Action<string>(this.DidSubmitScoreFail));
		}

		private void DidSubmitScoreComplete()
		{
			this.SetInfo("submit complete score: " + this.score);
		}

		private void DidSubmitScoreFail(string _info)
		{
			this.SetInfo("score: " + this.score + " " + _info);
		}

		public void BtnAddScore(int _add)
		{
			// Only the local value and its label change, so 100 plus 50 shows 150. Nothing is sent
			// until BtnSubmitScore.
			this.score += _add;
			this.RefleshScore();
		}

		private void RefleshScore()
		{
			this.Labels["Text_Score_Info"].text = string.Format("점수: {0}", this.score);
		}
	}
}
