/*
 * Shows a tournament's reward table from the view model given to Construct, which must run before
 * Show. Show sets the title, explanation and mark icon, then spawns one pooled row per reward and
 * registers Hide with UiNavigation's back handling; the close button also calls Hide. Hide plays a
 * button sound, unregisters the back event and returns every row to the pool.
 */
using EVVONEX;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace LORNEREX
{
    public class TournamentRewardListViewController : BF_ViewController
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
        /// Labels are indexed by reward position, so the reward list may hold at most seven
        /// entries.
        /// </summary>
        private readonly string[] _ranks = new[] { "1th", "2th", "3th", "4~5th", "6~10th", "11~15th", "16th~" };

        public void Construct(TournamentViewModel tournamentVm)
        {
            _tournamentVm = tournamentVm;
        }

        protected override void Awake()
        {
            base.Awake();

            _listItemPrefab.gameObject.SetActive(false);
            _listItemPrefab.SetParent(transform);

            _closeButton.onClick.AddListener(Hide);
        }

        public override void Show()
        {
            base.Show();
            UiNavigation.Instance.RegisterBackEvent(Hide);

            _title.text = _tournamentVm.GetTitle();
            _explain.text = _tournamentVm.GetExplain();
            _markIcon.texture = _tournamentVm.GetMarkIcon(-1);

            var rewardList = _tournamentVm.GetRewards();

            for (int i = 0; i < rewardList.Count; ++i)
            {
                var go = _pool.Spawn(_listItemPrefab);
                go.gameObject.SetActive(true);
                go.SetParent(_scrollContent);

                var ctrl = go.GetComponent<TournamentRewardListItemViewController>();
                // Row i gets rank i+1 and label _ranks[i]; e.g. i = 3 gives rank 4 with label
                // "4~5th", shown as text because the rank exceeds 3.
                var rankIndex = i + 1;
                ctrl.SetItem(rankIndex, _ranks[i], rewardList[i]);
            }
        }

        public override void Hide()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            base.Hide();
            UiNavigation.Instance.UnregisterBackEvent(Hide);

            // Rows are collected before despawning because each despawn moves a row out of the
            // scroll content.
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
