/*
 * Shows the tournament's reward table as a pooled list. Construct supplies the model. Show fills
 * the header and spawns one row per reward, giving row i rank i + 1 and label _ranks[i]. Hide,
 * reached from the close button or the back event, plays the click sound, unregisters the back
 * event and despawns the rows.
 */
using System.Collections.Generic;
using BaseFrame;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
	public class TournamentRewardListViewController : ViewController
	{
		[SerializeField] 
		private Text _title;
		[SerializeField]
		private Text _explain;
		
		[SerializeField] 
		private Transform _listItemPrefab;
		[SerializeField]
		private RectTransform _scrollContent;
		[SerializeField] 
		private SpawnPool _pool;
		
		[SerializeField]
		private Button _closeButton;

		[SerializeField] 
		private RawImage _markIcon;
		
		private TournamentViewModel _tournamentVm;
		
		/// <summary>
		/// Show indexes these labels by reward position, so at most seven rewards can be listed.
		/// </summary>
		private string[] _ranks = new[] { "1th", "2th", "3th", "4~5th", "6~10th" , "11~15th", "16th~"};

		public TournamentRewardListViewController()
		{
			
		}

		public void Construct(TournamentViewModel tournamentVm)
		{
			_tournamentVm = tournamentVm;
		}
		
		protected override void Awake()
		{
			base.Awake();
			
			// Item Pool 구성
			_listItemPrefab.gameObject.SetActive(false);
			// Parenting the hidden prefab to this object keeps it out of the rows that Hide
			// despawns.
			_listItemPrefab.SetParent(transform);

			// The close button and the back event registered in Show both end in Hide.
			_closeButton.onClick.AddListener(Hide);
		}

		public override void Show()
		{
			base.Show();
			// Paired with UnregisterBackEvent in Hide, so the back action closes this list only
			// while it is shown.
			UiNavigation.Instance.RegisterBackEvent(Hide);
			
			// 타이틀
			_title.text = _tournamentVm.GetTitle();
			_explain.text = _tournamentVm.GetExplain();
			_markIcon.texture = _tournamentVm.GetMarkIcon(-1);

			var rewards = _tournamentVm.GetRewards();
			for (int i = 0; i < rewards.Count; i++)
			{
				var item = _pool.Spawn(_listItemPrefab);
				item.gameObject.SetActive(true);
				item.SetParent(_scrollContent);
				var viewController = item.GetComponent<TournamentRewardListItemViewController>();

				// For example, i = 3 gives rank 4 and the label "4~5th", which the row shows as
				// text because the rank is above 3.
				var rank = i + 1;
				viewController.SetItem(rank, _ranks[i], rewards[i]);				
			}
		}

		public override void Hide()
		{
			// The click sound sits here so both the close button and the back event play it.
			BF_Sound.Instance.PlayEffect("FX_UI_Button", 0f);
			base.Hide();
			UiNavigation.Instance.UnregisterBackEvent(Hide);
			// Children are collected before despawning, because Despawn reparents them under the
			// pool and would shift the indices.
			var allChild = new List<Transform>(_scrollContent.childCount);
			for (int i = 0; i < _scrollContent.childCount; i++)
			{
				allChild.Add(_scrollContent.GetChild(i));
			}

			foreach (var item in allChild)
			{
				_pool.Despawn(item, _pool.transform);
			}
		}

	}
}
