/*
 * Shows a running tournament: title, explanation, remaining time, the player's lure and line
 * counts with not-enough markers, the mark icon, and a rank panel fed from the current ranking.
 * Construct must come before Show; it resolves the PlayerViewModel, links the rank panel and
 * passes the view model to the reward list panel. Show starts a 0.1-second countdown that ends
 * when CheckState returns true and then raises onFinish. Play joins the tournament and logs an
 * analytics event for the previous world map. It then sets the current map from that world map,
 * switches to the in-game UI and saves the last stage index.
 */
using System;
using System.Collections;
using EVVONEX;
using GalaSoft.MvvmLight.Ioc;

using UnityEngine;
using UnityEngine.UI;

namespace LORNEREX
{
    public class TournamentProgressViewController : BF_ViewController, ITournamentRankViewDataSource
    {
        [SerializeField] private Text _title;
        [SerializeField] private Text _explain;
        [SerializeField] private Button _rewardButton;
        [SerializeField] private Button _lastResultButton;
        [SerializeField] private GameObject _lastUnconfirmedResult;
        [SerializeField] private Text _remainingTime;
        [SerializeField] private Button _playButton;
        [SerializeField] private Text _lureAmount;
        [SerializeField] private Text _lineAmount;
        [SerializeField] private GameObject _lureNotEnough;
        [SerializeField] private GameObject _lineNotEnough;
        [SerializeField] private RawImage _markIcon;

        [SerializeField] private TournamentRankViewController _rankView;
        [SerializeField] private TournamentRewardListViewController _rewardListView;
        [SerializeField] private TournamentLastResultViewController _lastResultView;
        /// <summary>
        /// Raised through CallSafe when the countdown coroutine's loop ends.
        /// </summary>
        public Action onFinish;

        private TournamentViewModel _tournamentVm;
        /// <summary>
        /// Resolved in Construct; Show reads the lure and line amounts from it.
        /// </summary>
        private PlayerViewModel _playerVm;
        private Coroutine _remainingTimer;

        private void Start()
        {
            _rewardButton.onClick.AddListener(OnClickReward);
            _playButton.onClick.AddListener(OnClickPlay);
            _lastResultButton.onClick.AddListener(OnClickLastResult);
            // Recomputes the unclaimed-result marker as soon as the last-result panel begins
            // fading out.
            _lastResultView.OnFadeOutStarted += RefreshUnconfirm;
        }

        public void Construct(TournamentViewModel tournamentVm)
        {
            _playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();
            _tournamentVm = tournamentVm;
            _rankView.SetDataSource(this);
            _rewardListView.Construct(_tournamentVm);
        }

        public override void Show()
        {
            base.Show();

            _title.text = _tournamentVm.GetTitle();
            _explain.text = _tournamentVm.GetExplain();
            RefreshUnconfirm();
            // Show writes the preparing-time text here, and the coroutine started below replaces
            // it with GetRemainingTimeInProgress on its first pass, before reaching its first
            // yield.
            _remainingTime.text = _tournamentVm.GetRemainingTimePreparing();
            _lureAmount.text = _playerVm.GetLureAmount().ToString();
            _lineAmount.text = _playerVm.GetLineAmount().ToString();
            // The markers show at zero or below: a lure count of 0 shows the lure marker, while 1
            // hides it.
            _lureNotEnough.SetActive(_playerVm.GetLureAmount() <= 0);
            _lineNotEnough.SetActive(_playerVm.GetLineAmount() <= 0);
            _rankView.Show();
            _markIcon.texture = _tournamentVm.GetMarkIcon();

            _remainingTimer = StartCoroutine(StartRemainingTimer());
        }

        public override void Hide()
        {
            base.Hide();

            _rankView.Hide();
            if (_remainingTimer != null)
            {
                StopCoroutine(_remainingTimer);
            }
        }

        /// <summary>
        /// Polls every 0.1 s and stops as soon as CheckState returns true, then raises onFinish.
        /// </summary>
        private IEnumerator StartRemainingTimer()
        {
            do
            {
                _remainingTime.text = _tournamentVm.GetRemainingTimeInProgress();
                yield return new WaitForSeconds(0.1f);
            } while (!_tournamentVm.CheckState());

            onFinish.CallSafe();
        }

        /// <summary>
        /// The marker is shown only when the last result is rewardable and not yet rewarded.
        /// </summary>
        private void RefreshUnconfirm()
        {
            bool isUnConfirm = false;
            if (_tournamentVm.IsRewardable())
            {
                isUnConfirm = !_tournamentVm.IsRewarded();
            }

            _lastUnconfirmedResult.SetActive(isUnConfirm);
        }

        #region OnClick

        private void OnClickReward()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            _rewardListView.Show();
        }

        private void OnClickLastResult()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            _lastResultView.Show();
        }

        private void OnClickPlay()
        {
            _tournamentVm.JoinTournament(true); // 시나리오상 토너먼트 진입은 별 사다리 갯수 체크하지 않음.
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            // Only the four listed map indexes log an event; any other value skips logging, and
            // the rest of the method still runs.
            switch (BB_GlobalData.prevWorldMapIndex)
            { 
                case 10000:
                    BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("ENTERw1t");
                    break;
                case 20000:
                    BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("ENTERw2t");
                    break;
                case 30000:
                    BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("ENTERw3t");
                    break;
                case 40000:
                    BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("ENTERw4t");
                    break;
            }

            // The current map ID and the current world map index both take the previous world map
            // index, and that same value is saved below as the last stage index.
            BB_GlobalData.curMapId = BB_GlobalData.prevWorldMapIndex;
            BB_GlobalData.curWorldMapIndex = BB_GlobalData.prevWorldMapIndex;

            // The UI switch happens before the stage index is stored and the local data saved.
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(BF_Enum.eGameUi.InGame_Ui, null);
            BF_Singleton<BF_DataManager>.Instance.playerData.SetLastStageIndex(BB_GlobalData.curMapId);
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        #endregion

        #region ITournamentRankViewDataSource

        public TournamentRankRecordItem GetItem(int index)
        {
            // Indexes the current ranking list directly; valid indexes are 0 to GetCount()-1.
            return _tournamentVm.GetRankRecordItems()[index];
        }

        public TournamentRankRecordItem GetMyItem()
        {
            var list = _tournamentVm.GetRankRecordItems();
            // Returns null for a null list or when no row's Name equals the nickname.
            return list?.Find(x => x.Name == _tournamentVm.GetNickName());
        }

        public int GetMyBadgeIndex()
        {
            PlayerViewModel playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();
            // Here the badge comes from PlayerViewModel.GetUseBadge, whereas the other tournament
            // views read InventoryViewModel.BadgeIndex.
            return playerVm.GetUseBadge();
        }

        public int GetCount()
        {
            var list = _tournamentVm.GetRankRecordItems();
            // A null list counts as 0 rows.
            return list == null ? 0 : list.Count;
        }
        #endregion
    }
}
