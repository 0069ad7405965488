using System.Collections;
using BaseFrame;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// The InGame_Ui screen. Holds the phase view controllers (ready, casting, fighting, landing,
    /// result, failure) and the state machine that runs them: InGame_TutorialFsm until the
    /// tutorial is completed, the plain InGame_Fsm after. Registers itself in the scene container
    /// (InGame_MainViewController) and in BF_App.Ioc (IFsmGetter) for the phase controllers.
    /// </summary>
    public class InGame_MainViewController : ViewController, IFsmGetter
    {
        [SerializeField] private ReadyViewController _readyVc;
        [SerializeField] private InGame_CastingViewController _castingVc;
        [SerializeField] private FightingViewController _fightingVc;
        [SerializeField] private LandingViewController _landingVc;
        [SerializeField] private InGame_ResultViewController _resultVc;
        [SerializeField] private FailureViewController _failureVc;
        [SerializeField] private InGame_CommentViewController _commentVc;
        [SerializeField] private InGame_TournamentViewController _tournamentVc;

        private InGame_Fsm _fsm;
        private bool _isSetUp;
        private Coroutine _beginRoutine;

        public ReadyViewController ReadyVc { get { return _readyVc; } }
        public InGame_CastingViewController CastingVc { get { return _castingVc; } }
        public FightingViewController FightingVc { get { return _fightingVc; } }
        public LandingViewController LandingVc { get { return _landingVc; } }
        public InGame_ResultViewController ResultVc { get { return _resultVc; } }
        public FailureViewController FailureVc { get { return _failureVc; } }
        public InGame_CommentViewController CommentVc { get { return _commentVc; } }
        public InGame_TournamentViewController TournamentVc { get { return _tournamentVc; } }

        /// <summary>The screen currently running the fishing, or null outside the game.</summary>
        public static InGame_MainViewController Current { get; private set; }

        public InGame_Fsm GetFsm()
        {
            if (_owner != null)
                return _owner.GetFsm();
            return _fsm;
        }

        public FightingViewController GetFightingViewController()
        {
            return _fightingVc;
        }

        private bool _awoken;

        /// <summary>
        /// Set when this sits inside another InGame_Ui (a blank stand-in for a reference the view
        /// left empty): it then only hands its calls on to that screen.
        /// </summary>
        private InGame_MainViewController _owner;

        /// <summary>
        /// Set up at once when the screen is made (inside the scene's PushGameUi, after the scene
        /// registered its services), so the phase views are constructed before their own Start.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _awoken = true;
            if (transform.parent != null)
                _owner = transform.parent.GetComponentInParent<InGame_MainViewController>();
            if (_owner == null)
                SetUp();
        }

        /// <summary>Back on screen (e.g. taken from the pool again after the tackle box).</summary>
        private void OnEnable()
        {
            if (_awoken && _owner == null && !_isSetUp)
                SetUp();
        }

        private void OnDisable()
        {
            TearDown();
        }

        /// <summary>Pool message: the screen is taken out of the pool (again).</summary>
        private void OnSpawned()
        {
            if (!_isSetUp)
                SetUp();
        }

        /// <summary>Pool message: the screen goes back to the pool.</summary>
        private void OnDespawned()
        {
            TearDown();
        }

        private void OnDestroy()
        {
            TearDown();
        }

        private void SetUp()
        {
            _isSetUp = true;
            Current = this;

            RegisterSelf();
            SelectFsm();

            _castingVc.Construct(this, BF_App.Ioc.GetInstance<FishViewModel>(), _commentVc);
            _fightingVc.Construct(_commentVc);
            _landingVc.Construct(this);
            _resultVc.Construct();
            _failureVc.Construct();
            _readyVc.Construct(this);

            SetDefault();

            var tournamentVm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            if (tournamentVm.IsPlaying())
                _tournamentVc.Show();
            else
                _tournamentVc.Hide(true);

            Show(true);

            _beginRoutine = StartCoroutine(CoBegin());
        }

        private void TearDown()
        {
            if (!_isSetUp)
                return;
            _isSetUp = false;

            if (_beginRoutine != null)
            {
                StopCoroutine(_beginRoutine);
                _beginRoutine = null;
            }
            if (_fsm != null)
                _fsm.Stop();
            Time.timeScale = 1f;

            if (Current == this)
                Current = null;
            if (BF_App.Ioc.IsRegistered<IFsmGetter>() && ReferenceEquals(BF_App.Ioc.GetInstance<IFsmGetter>(), this))
                BF_App.Ioc.Unregister<IFsmGetter>();
        }

        private void RegisterSelf()
        {
            if (InGameSceneController.Ioc.IsRegistered<InGame_MainViewController>())
                InGameSceneController.Ioc.Unregister<InGame_MainViewController>();
            InGameSceneController.Ioc.Register<InGame_MainViewController>(() => this);

            if (BF_App.Ioc.IsRegistered<IFsmGetter>())
                BF_App.Ioc.Unregister<IFsmGetter>();
            BF_App.Ioc.Register<IFsmGetter>(() => this);
        }

        /// <summary>
        /// The tutorial machine runs until the tutorial is completed; then the plain one.
        /// </summary>
        private void SelectFsm()
        {
            bool tutorial = !InGame_TutorialFsm.IsCompleted();
            System.Type wanted = tutorial ? typeof(InGame_TutorialFsm) : typeof(InGame_Fsm);

            InGame_Fsm found = null;
            foreach (var fsm in GetComponents<InGame_Fsm>())
            {
                if (fsm.GetType() == wanted)
                {
                    found = fsm;
                }
                else
                {
                    fsm.Stop();
                    Destroy(fsm);
                }
            }

            if (found == null)
                found = (InGame_Fsm)gameObject.AddComponent(wanted);

            _fsm = found;
            _fsm.Construct(this);
        }

        private IEnumerator CoBegin()
        {
            _fsm.ChangeState(InGameState.Idle);
            // One frame in Idle so the scene finishes its own set-up before the first cast.
            yield return null;
            _beginRoutine = null;
            _fsm.ChangeState(InGameState.Ready);
        }

        /// <summary>
        /// Puts the screen back to its resting look: every phase view hidden, time running.
        /// </summary>
        public void SetDefault()
        {
            if (_owner != null)
            {
                _owner.SetDefault();
                return;
            }

            Time.timeScale = 1f;

            HideNow(_readyVc);
            HideNow(_castingVc);
            HideNow(_fightingVc);
            HideNow(_landingVc);
            HideNow(_resultVc);
            HideNow(_failureVc);
        }

        private static void HideNow(ViewController vc)
        {
            if (vc != null && vc.IsVisible)
                vc.Hide();
        }

        /// <summary>
        /// A new fish: the fight starts fresh from Ready. Once the tutorial has been completed the
        /// plain state machine takes over.
        /// </summary>
        public void ResetGame()
        {
            if (_owner != null)
            {
                _owner.ResetGame();
                return;
            }

            // The whole screen going back to the pool (its result view's OnDespawned) starts no new fish.
            if (!_isSetUp)
                return;

            var fightingVm = BF_App.Ioc.GetInstance<FightingViewModel>();
            fightingVm.StartMode = BF_Enum.eGameStartMode.Start;

            ResetCommon();
            _failureVc.ResetPopup();
            _fightingVc.ResetGame();

            if (InGame_TutorialFsm.IsCompleted() && _fsm is InGame_TutorialFsm)
            {
                _fsm.Stop();
                SelectFsm();
                _fsm.ChangeState(InGameState.Ready);
                return;
            }

            _fsm.ChangeState(InGameState.Ready);
        }

        /// <summary>The same fish again, cast from Ready.</summary>
        public void RetryGame()
        {
            if (_owner != null)
            {
                _owner.RetryGame();
                return;
            }

            InGameSceneController.AnalyseRetry();

            var fightingVm = BF_App.Ioc.GetInstance<FightingViewModel>();
            fightingVm.StartMode = BF_Enum.eGameStartMode.Retry;

            ResetCommon();
            _fsm.ChangeState(InGameState.Ready);
        }

        /// <summary>The lost fight goes on where it ended.</summary>
        public void ContinueGame()
        {
            if (_owner != null)
            {
                _owner.ContinueGame();
                return;
            }

            InGameSceneController.AnalyseContinue();

            // StartMode stays as it was: the continued fight keeps its fish.
            _fsm.ChangeState(InGameState.Fighting);
        }

        private void ResetCommon()
        {
            Time.timeScale = 1f;
            BF_Sound.Instance.StopBgm("BGM_Award");
            BF_Lure.Instance.SetTarget(null);

            var lineVc = InGame_LineRender.Instance;
            lineVc.ResetLine(BF_Enum.eLineStatusType.Cuting);
            lineVc.ShowLine(false);

            var playerVc = BF_Player.Instance;
            playerVc.ShowRod(true);
            playerVc.ShowLip(false);
        }
    }
}
