/*
 * Shows a tournament ranking list. Show reads each row from the data source given to
 * SetDataSource, spawns a pooled row under the scroll content and fills it, then fills the
 * player's own rank slot and badge. Hide returns every child of the scroll content to the pool.
 * SetDataSource must run before Show.
 */
using EVVONEX;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace LORNEREX
{
    public class TournamentRankViewController : BF_ViewController
    {
        [SerializeField]
        private Transform _listItemPrefab;

        [SerializeField]
        private RectTransform _scrollContent;

        [SerializeField]
        private TournamentRankListItemViewController _myRankSlot;

        [SerializeField]
        private SpawnPool _pool;

        private ITournamentRankViewDataSource _dataSource;

        public void SetDataSource(ITournamentRankViewDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        protected override void Awake()
        {
            base.Awake();

            // The template stays inactive and outside the scroll content, because Hide despawns
            // every child of the scroll content and would otherwise despawn the template too.
            _listItemPrefab.gameObject.SetActive(false);
            _listItemPrefab.SetParent(transform);
        }

        public override void Show()
        {
            base.Show();

            for (int i = 0; i < _dataSource.GetCount(); ++i)
            {
                var go = _pool.Spawn(_listItemPrefab);
                go.gameObject.SetActive(true);
                go.SetParent(_scrollContent);

                var ctrl = go.GetComponent<TournamentRankListItemViewController>();
                ctrl.SetItem(_dataSource.GetItem(i));
            }

            _myRankSlot.SetItem(_dataSource.GetMyItem());
            _myRankSlot.SetBadge(_dataSource.GetMyBadgeIndex());
        }

        public override void Hide()
        {
            if (!IsVisible)
                return;

            base.Hide();

            // Children are copied first because each despawn reparents a row under the pool, which
            // would shift GetChild indices during the loop.
            var trans = new List<Transform>(_scrollContent.childCount);
            for (int i = 0; i < _scrollContent.childCount; ++i)
            {
                trans.Add(_scrollContent.GetChild(i));
            }

            foreach (var tran in trans)
            {
                _pool.Despawn(tran, _pool.transform);
            }
        }
    }
}
