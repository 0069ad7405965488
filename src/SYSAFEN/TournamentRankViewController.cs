/*
 * Builds the scrolling rank list from an ITournamentRankViewDataSource with a SpawnPool.
 * SetDataSource must precede Show. Show spawns one row per item and fills the player's own slot
 * and badge. Hide despawns every child of the scroll content back under the pool.
 */
using System.Collections.Generic;
using BaseFrame;
using PathologicalGames;
using UnityEngine;

namespace SYSAFEN
{
	public class TournamentRankViewController : ViewController
	{
		[SerializeField] 
		private Transform _listItemPrefab;
		[SerializeField]
		private RectTransform _scrollContent;
		[SerializeField]
		private TournamentRankListItemViewController _myRankSlot;
		[SerializeField] 
		private PathologicalGames.SpawnPool _pool;
		
		private ITournamentRankViewDataSource _dataSource;
		
		public TournamentRankViewController()
		{
		}

		public void SetDataSource(ITournamentRankViewDataSource dataSource)
		{
			_dataSource = dataSource;
		}

		protected override void Awake()
		{
			base.Awake();
			
			// Item Pool 구성
			_listItemPrefab.gameObject.SetActive(false);
			// Moving the hidden prefab under this object keeps it out of _scrollContent, so Hide
			// never despawns the template.
			_listItemPrefab.SetParent(transform);
		}

		public override void Show()
		{
			base.Show();

			// GetCount is queried on every iteration, and each row receives the item at its own
			// index.
			for (int i = 0; i < _dataSource.GetCount(); i++)
			{
				var item = _pool.Spawn(_listItemPrefab);
				item.gameObject.SetActive(true);
				item.SetParent(_scrollContent);
				var viewController = item.GetComponent<TournamentRankListItemViewController>();
				viewController.SetItem(_dataSource.GetItem(i));
			}

			_myRankSlot.SetItem(_dataSource.GetMyItem());
			var inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
			// The badge comes from the inventory model, not from the data source.
			_myRankSlot.SetBadge(inventoryVm.BadgeIndex.Value);
		}

		public override void Hide()
		{
			// Returns early when not visible, so a repeated Hide does nothing.
			if (!IsVisible)
			{
				return;
			}
			
			base.Hide();
			// Children are copied first because Despawn reparents each one to the pool, which
			// would shift child indices while looping.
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
