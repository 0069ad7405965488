/*
 * Shows a tournament that hasn't started yet: title, explanation, time until start, a marker for
 * an unclaimed previous reward, and a rank panel fed from the last tournament's ranking. Construct
 * gives the view model to the last-result panel, links the rank panel, and must run before Show.
 * Show starts a coroutine that refreshes the countdown every 0.1 seconds until the view model's
 * CheckState returns true, then raises onFinish through CallSafe. The last-result panel's
 * OnFadeOutStarted event re-runs RefreshUnconfirm, so the marker reflects any claim made there
 * when that panel starts closing.
 */
using System;
using System.Collections;
using BaseFrame;
using GalaSoft.MvvmLight.Ioc;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class TournamentPreparingViewController : ViewController, ITournamentRankViewDataSource
    {
        [SerializeField] private Text _title;
        [SerializeField] private Text _explain;
        [SerializeField] private Button _lastResultButton;
        [SerializeField] private GameObject _lastUnconfirmedResult;
        [SerializeField] private Text _remainingTime;
        [SerializeField] private Button _remindStartButton;
        [SerializeField] private Button _remindCancelButton;
        [SerializeField] private TournamentRankViewController _rankView;
        [SerializeField] private TournamentLastResultViewController _lastResultView;

        /// <summary>
        /// Raised through CallSafe when the countdown coroutine's loop ends.
        /// </summary>
        public Action onFinish;

        private TournamentViewModel _tournamentVm;
        private Coroutine _remainingTimer;

        private void Start()
        {
            _lastResultButton.onClick.AddListener(OnClickLastResult);
            _remindStartButton.onClick.AddListener(OnClickRemindStart);
            _remindCancelButton.onClick.AddListener(OnClickRemindCancel);
            // Recomputes the unclaimed-result marker as soon as the last-result panel begins
            // fading out.
            _lastResultView.OnFadeOutStarted += RefreshUnconfirm;
        }

        public void Construct(TournamentViewModel tournamentVm)
        {
            _tournamentVm = tournamentVm;
            // The last-result panel gets this same view model instance, so a claim made there is
            // seen by RefreshUnconfirm here.
            _lastResultView.Construct(tournamentVm);
            _rankView.SetDataSource(this);
        }

        public override void Show()
        {
            base.Show();

            _title.text = _tournamentVm.GetTitle();
            _explain.text = _tournamentVm.GetExplain();
            RefreshUnconfirm();
            _remainingTime.text = _tournamentVm.GetRemainingTimePreparing();
            // Exactly one of the remind start/cancel buttons is active, chosen from the view
            // model's IsRemind.
            _remindStartButton.gameObject.SetActive(!_tournamentVm.IsRemind());
            _remindCancelButton.gameObject.SetActive(_tournamentVm.IsRemind());
            _rankView.Show();
            // The last-result button is clickable only if IsJoinedLast reports the player joined
            // the previous tournament.
            _lastResultButton.interactable = _tournamentVm.IsJoinedLast();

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
        /// Polls every 0.1 s and stops as soon as CheckState returns true; a state change is
        /// noticed at the next check, at most about 0.1 s later.
        /// </summary>
        private IEnumerator StartRemainingTimer()
        {
            do
            {
                _remainingTime.text = _tournamentVm.GetRemainingTimePreparing();
                yield return new WaitForSeconds(0.1f);
            } while (!_tournamentVm.CheckState());

            onFinish.CallSafe();
        }

        /// <summary>
        /// The marker is shown only when rewardable and not yet rewarded; in every other case it is
        /// hidden.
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

        private void OnClickLastResult()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            _lastResultView.Show();
        }

        /// <summary>
        /// Only swaps which button is visible; each Show sets both again from IsRemind.
        /// </summary>
        private void OnClickRemindStart()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            _remindStartButton.gameObject.SetActive(false);
            _remindCancelButton.gameObject.SetActive(true);
        }

        private void OnClickRemindCancel()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            _remindStartButton.gameObject.SetActive(true);
            _remindCancelButton.gameObject.SetActive(false);
        }

        #endregion

        #region ITournamentRankViewDataSource

        public TournamentRankRecordItem GetItem(int index)
        {
            // Reads the last tournament's ranking, the same list GetCount counts.
            return _tournamentVm.GetLastRankRecordItems()[index];
        }

        public TournamentRankRecordItem GetMyItem()
        {
            var list = _tournamentVm.GetLastRankRecordItems();
            // Returns null for a null list or when no row's Name equals the nickname.
            return list?.Find(x => x.Name == _tournamentVm.GetNickName());
        }

        public int GetMyBadgeIndex()
        {
            PlayerViewModel playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();
            // The badge index comes from InventoryViewModel.BadgeIndex.Value.
            return SimpleIoc.Default.GetInstance<InventoryViewModel>().BadgeIndex.Value;
        }

        public int GetCount()
        {
            var list = _tournamentVm.GetLastRankRecordItems();
            // A null list counts as 0 rows.
            return list == null ? 0 : list.Count;
        }

        #endregion
    }
}
