/*
 * Drives the in-game tournament overlay. Show resolves the TournamentViewModel from the SimpleIoc
 * container, fills the explanation text and starts a once-per-second coroutine. That coroutine
 * refreshes the remaining time and asks the view model to re-check its state. When the state is no
 * longer InProgress, the timer fades out and a notice popup restores the scenario stage, respawns,
 * saves and returns to the world map. While the rank panel is open it is moved under the popup
 * manager and a back-button handler is registered. The class also feeds the rank panel from the
 * current ranking list.
 */
using System.Collections;
using BaseFrame;
using DG.Tweening;
using GalaSoft.MvvmLight.Ioc;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    /// <summary>
    /// Implements ITournamentRankViewDataSource, so _rankView pulls its rows from this controller
    /// once Start links them.
    /// </summary>
    public class InGame_TournamentViewController : ViewController, ITournamentRankViewDataSource
    {
        [Header("Default")]
        [SerializeField] private Button _rankOpenButton;
        [SerializeField] private Button _rankCloseButton;
        [SerializeField] private Text _explain;

        [Header("Timer")]
        [SerializeField] private CanvasGroup _timerCanvasGroup;
        [SerializeField] private Text _remainingTime;

        [Header("RankView")]
        [SerializeField] private TournamentRankViewController _rankView;

        // Non-Serialized Property
        private TournamentViewModel _tournamentVm;
        /// <summary>
        /// Handle of the countdown coroutine started by Show; Hide stops it only when it is
        /// non-null and then clears it.
        /// </summary>
        private Coroutine _remainingTimer;

        #region Unity Life-Cycle

        private void Start()
        {
            _rankOpenButton.onClick.AddListener(OnClickOpenRank);
            _rankCloseButton.onClick.AddListener(OnClickCloseRank);
            // After this, _rankView calls GetCount/GetItem here, and those read _tournamentVm,
            // which is assigned only in Show.
            _rankView.SetDataSource(this);
        }

        private void OnEnable()
        {
            // OnEnable runs on every activation, not just the first, so the full-screen stretch is
            // reapplied each time the object is re-enabled.
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ExtendScreenFullSize(gameObject);
        }

        #endregion

        public override void Show()
        {
            base.Show();

            // This is the only place _tournamentVm is assigned, so ShowInSuccessView and the
            // data-source methods depend on an earlier Show.
            _tournamentVm = SimpleIoc.Default.GetInstance<TournamentViewModel>();
            // A zero sizeDelta makes the rect's size equal the area between its anchors.
            transform.rectTransform().sizeDelta = Vector2.zero;
            _rankView.Hide();
            _explain.text = _tournamentVm.GetExplain();
            // The coroutine's final step fades the timer to alpha 0, which is why alpha is set
            // back to 1 here on each Show.
            _remainingTimer = StartCoroutine(StartRemainingTimer());
            _timerCanvasGroup.alpha = 1;
        }

        /// <summary>
        /// Shows the panel for the success screen with the timer hidden and no countdown started;
        /// it reuses the view model from a previous Show and leaves the rank panel as it was.
        /// </summary>
        public void ShowInSuccessView()
        {
            base.Show();
            transform.rectTransform().sizeDelta = Vector2.zero;
            _explain.text = _tournamentVm.GetExplain();
            _timerCanvasGroup.alpha = 0;
        }

        public override void Hide()
        {
            base.Hide();

            // Clearing the handle after stopping means a second Hide skips StopCoroutine.
            if (_remainingTimer != null)
            {
                StopCoroutine(_remainingTimer);
                _remainingTimer = null;
            }
        }

        /// <summary>
        /// The do-while body runs at least once, so the label is written and CheckState is called
        /// even if the tournament has already ended; with the 1-second wait, an end is noticed up
        /// to about a second late.
        /// </summary>
        private IEnumerator StartRemainingTimer()
        {
            do
            {
                _remainingTime.text = _tournamentVm.GetRemainingTimeInProgress();

                // CheckState runs before the loop condition reads GetState, so the test sees any
                // state change made on this tick.
                _tournamentVm.CheckState();

                yield return new WaitForSeconds(1f);
            } while (_tournamentVm.GetState() == BF_Enum.eTournameState.InProgress);

            _timerCanvasGroup.DOFade(0, 0.1f);
            OpenTournamentFinishedDialog();
        }

        private void OpenTournamentFinishedDialog()
        {
            // The rank panel is closed first so it is not left parented under the popup manager
            // when the notice opens.
            if (_rankView.IsVisible)
            {
                CloseRankView();
            }

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(
                BF_Enum.ePopupType.Notice1,
                BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"),
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Tournament_Close"),
                () =>
                {
                    // On confirm, in this order: restore the scenario stage, respawn, save local
                    // player data, then switch to the world map UI with the Tournament URI name as
                    // its argument.
                    _tournamentVm.RestoreScenarioStage();
                    InGameSceneController.Ioc.GetInstance<InGameSceneController>().Respawn();
                    BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
                    BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(BF_Enum.eGameUi.WorldMap_Ui,
                        WorldMap_Ui.URI.Tournament.ToString());
                }, true);
        }

        #region OnClick

        private void OnClickOpenRank()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            // The view model update runs before _rankView.Show, so the panel reads data after that
            // update.
            _tournamentVm.UpdateNpcLandingFish();

            _rankView.Show();
            // OnFadeOutComplete 전에 Unregister하는 이슈 회피용으로 BF_PopupManager 자식으로 옮김
            _rankView.transform.SetParent(BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.transform);
            // SetParent keeps the world position by default, so scale, size and position are reset
            // to local defaults under the new parent.
            RectTransform rectTransform = _rankView.transform as RectTransform;
            rectTransform.localScale = Vector3.one;
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.anchoredPosition = Vector2.zero;
            // The back button now closes the panel; CloseRankView removes the same delegate.
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(OnClickCloseRank);
        }

        private void OnClickCloseRank()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            CloseRankView();
        }

        /// <summary>
        /// Shared by the close button and the tournament-end path; it undoes OnClickOpenRank:
        /// reparent back here, reset the local rect, unregister the back handler, hide.
        /// </summary>
        private void CloseRankView()
        {
            _rankView.transform.SetParent(transform);
            RectTransform rectTransform = _rankView.transform as RectTransform;
            rectTransform.localScale = Vector3.one;
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.anchoredPosition = Vector2.zero;
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(OnClickCloseRank);
            _rankView.Hide();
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
            // Finds the player's row by nickname; the first match wins, and null is returned when
            // no name matches.
            return list.Find(x => x.Name == _tournamentVm.GetNickName());
        }

        public int GetMyBadgeIndex()
        {
            PlayerViewModel playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();
            return SimpleIoc.Default.GetInstance<InventoryViewModel>().BadgeIndex.Value;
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
