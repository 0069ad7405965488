/*
 * Shows the screen for a tournament in progress: title, explanation, remaining time, mark icon,
 * rank list, and the equipped lure and line with their counts. Construct must run before Show,
 * because it stores the tournament view model, fetches the inventory and stage models from the
 * container, makes this object the rank view's data source and hands the model to the reward list.
 * Show fills the labels and starts a coroutine that refreshes the countdown until the model's
 * CheckState returns true, then raises onFinish. Hide stops that coroutine. The play button joins
 * the tournament, moves the global map indices to the previous world map, respawns, switches to
 * the in-game UI and saves local data.
 */
using System;
using System.Collections;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class TournamentProgressViewController : ViewController, ITournamentRankViewDataSource
    {
        // Title
        [SerializeField]
        private Text _title;
        [SerializeField]
        private Text _explain;
        [SerializeField] 
        private Button _rewardButton;
        [SerializeField] 
        private Button _lastResultButton;
        [SerializeField] 
        private GameObject _lastUnconfirmedResult;

        // 랭킹 영역
        [SerializeField]
        private Text _remainingTime;
        [SerializeField]
        private RawImage _markIcon;
        [SerializeField]
        private TournamentRankViewController _rankView;
        
        // 보상 리스트 영역
        [SerializeField]
        private TournamentRewardListViewController _rewardListView;
        
        // 최근 결과 리스트 영역
        [SerializeField]
        private TournamentLastResultViewController _lastResultView;
        
        // 도움말
        [SerializeField]
        private Button _questionInprogress;
        
        // Play Button
        [Header("Play Button")]
        [SerializeField]
        private Button _playButton;
        [SerializeField] 
        private Image _lureIcon;
        [SerializeField] 
        private Image _lineIcon;
        [SerializeField] 
        private Text _lureAmount;
        [SerializeField] 
        private Text _lineAmount;
        [SerializeField] 
        private GameObject _lureNotEnough;
        [SerializeField] 
        private GameObject _lineNotEnough;
        
        // 종료
        public Action onFinish;
        
        private TournamentViewModel _tournamentVm;
        private InventoryViewModel _inventoryVm;
        private StageViewModel _stageVm;
        
        private Coroutine _remainingTimer;

        public TournamentProgressViewController()
        {
        }

        /// <summary>
        /// Wires the buttons once. Hooking the last-result view's fade-out to RefreshUnconfirm
        /// re-evaluates the unconfirmed-result marker whenever that view starts closing.
        /// </summary>
        private void Start()
        {
            _rewardButton.onClick.AddListener(OnClickReward);
            _playButton.onClick.AddListener(OnClickPlay);
            _lastResultButton.onClick.AddListener(OnClickLastResult);

            _lastResultView.OnFadeOutStarted += RefreshUnconfirm;
            
            _questionInprogress.onClick.AddListener(ButtonQuestionMark_Progress);
        }

        /// <summary>
        /// Show and the data-source methods below dereference _tournamentVm and _inventoryVm, so
        /// this must be called first.
        /// </summary>
        public void Construct(TournamentViewModel tournamentVm)
        {
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _stageVm = BF_App.Ioc.GetInstance<StageViewModel>();
            _tournamentVm = tournamentVm;
            _rankView.SetDataSource(this);
            _rewardListView.Construct(_tournamentVm);
        }
        
        public override void Show()
        {
            base.Show();
            
            // 타이틀
            _title.text = _tournamentVm.GetTitle();
            _explain.text = _tournamentVm.GetExplain();
            
            RefreshUnconfirm();
            
            // 랭킹 영역
            _remainingTime.text = _tournamentVm.GetRemainingTimePreparing();

            // Counts are read with the argument -1, the same one the not-enough checks below use,
            // so labels and markers agree.
            _lureAmount.text = _inventoryVm.GetLureAmount(-1).ToString();
            _lineAmount.text = _inventoryVm.GetLineAmount(-1).ToString();

            _lureIcon.sprite = ResourcesHelper.LoadLureThumbnail(_inventoryVm.GetUseLure());
            _lineIcon.sprite = ResourcesHelper.LoadLineThumbnail(_inventoryVm.GetUseLine());
            
            // A marker shows when its count is zero or negative. For example, 0 lures shows
            // _lureNotEnough, and 1 hides it.
            _lureNotEnough.SetActive(_inventoryVm.GetLureAmount(-1) <= 0);
            _lineNotEnough.SetActive(_inventoryVm.GetLineAmount(-1) <= 0);

            _rankView.Show();
            _markIcon.texture = _tournamentVm.GetMarkIcon(-1);

            // The handle is kept so that Hide can stop the countdown.
            _remainingTimer = StartCoroutine(StartRemainingTimer());
        }

        public override void Hide()
        {
            base.Hide();
            _rankView.Hide();
                        
            // The handle is null if Show never ran, and StopCoroutine is skipped in that case.
            if (_remainingTimer != null)
            {
                StopCoroutine(_remainingTimer);    
            }
        }

        /// <summary>
        /// The do-while writes the in-progress time before the first state check, then checks after
        /// each 0.1 s WaitForSeconds, which follows scaled game time. If CheckState is already
        /// true, the label updates once and onFinish fires after about 0.1 s.
        /// </summary>
        private IEnumerator StartRemainingTimer()
        {
            do
            {
                _remainingTime.text = _tournamentVm.GetRemainingTimeInProgress();
                yield return new WaitForSeconds(0.1f);
            } while (!_tournamentVm.CheckState());

            // This runs once, when the loop ends.
            onFinish.CallSafe();
        }
        
        /// <summary>
        /// The marker is active only when the tournament is rewardable and not yet rewarded. For
        /// example, rewardable with rewarded false shows it, and not rewardable hides it whatever
        /// IsRewarded returns.
        /// </summary>
        private void RefreshUnconfirm()
        {
            bool active = false;
            if (_tournamentVm.IsRewardable())
            {
                active = !_tournamentVm.IsRewarded();
            }

            _lastUnconfirmedResult.SetActive(active);
        }

        private void OnClickReward()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button", 0f);

            _rewardListView.Show();
        }

        private void OnClickLastResult()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button", 0f);

            _lastResultView.Show();
        }

        /// <summary>
        /// The tournament is joined before any navigation. Both global map indices are set to the
        /// previous world map index before Respawn and the UI change. The stage index saved with
        /// the local data is read from curMapId after it is set.
        /// </summary>
        private void OnClickPlay()
        {
            _tournamentVm.JoinTournament();

            BF_Sound.Instance.PlayEffect("FX_UI_Button", 0f);
            InGameSceneController.AnalyseEnterTournament(BB_GlobalData.prevWorldMapIndex);
            BB_GlobalData.curMapId = BB_GlobalData.prevWorldMapIndex;
            BB_GlobalData.curWorldMapIndex = BB_GlobalData.prevWorldMapIndex;
            InGameSceneController.Ioc.GetInstance<InGameSceneController>().Respawn();
            UiNavigation.Instance.ChangeGameUi(BF_Enum.eGameUi.InGame_Ui, null, null);
            
            var myPlayStateVm = BF_App.Ioc.GetInstance<PlayStateViewModel>();
            myPlayStateVm.SetLastStageIndex(BB_GlobalData.curMapId);
            BF_DataManager.Instance.SavePlayerLocalData();
        }
        public void ButtonQuestionMark_Progress()
        {
            // The popup is pushed by the "Questionmark_Ui" key, with the Tournament content name
            // passed as a string.
            var questionMark_Ui = UiNavigation.PushContentPopup<QuestuonMark_Ui>("Questionmark_Ui", QuestuonMark_Ui.QuestionMark_Contents.Tournament.ToString(), null);
            questionMark_Ui.Show();
        }

        #region Implement ITournamentRankViewDataSource

        /// <summary>
        /// Each call fetches the list again and indexes it, so index must stay below GetCount.
        /// </summary>
        public TournamentRankRecordItem GetItem(int index)
        {
            return _tournamentVm.GetRankRecordItems()[index];
        }

        public TournamentRankRecordItem GetMyItem()
        {
            // Finding the player's own record is left to TournamentViewModel.GetPlayerRankRecord.
            var items = _tournamentVm.GetRankRecordItems();
            return TournamentViewModel.GetPlayerRankRecord(items);
        }

        public int GetCount()
        {
            // A null list counts as zero, so the rank view spawns no rows.
            var items = _tournamentVm.GetRankRecordItems();
            return items == null ? 0 : items.Count;
        }

        #endregion

    }
}
