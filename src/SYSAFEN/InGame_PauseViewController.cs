/*
 * Pauses the fight while the view is shown. Show records the running time scale, freezes game
 * time, pauses the ReelViewModel and hooks the back key to resume. Hide puts the time scale back
 * and unhooks the back key. IsPaused guards both, so repeated Show or Hide calls act only once.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    /// <summary>
    /// The fight's pause screen. Showing it stops game time (Time.timeScale 0) and the reel;
    /// Resume (or the back key) goes on, Give up ends the fight as a lost one (Landing, then
    /// Failure).
    /// </summary>
    public class InGame_PauseViewController : ViewController
    {
        [SerializeField] private Button _resumeButton;
        [SerializeField] private Button _giveUpButton;

        /// <summary>
        /// The time scale Hide restores. A scale that was already 0 when shown is stored as 1, so
        /// resuming never leaves the game frozen.
        /// </summary>
        private float _timeScaleBefore = 1f;

        public bool IsPaused { get; private set; }

        private void Start()
        {
            _resumeButton.onClick.AddListener(OnClickResume);
            _giveUpButton.onClick.AddListener(OnClickGiveUp);
        }

        public override void Show()
        {
            base.Show();
            if (!IsPaused)
            {
                IsPaused = true;
                _timeScaleBefore = Time.timeScale > 0f ? Time.timeScale : 1f;
                Time.timeScale = 0f;
                BF_App.Ioc.GetInstance<ReelViewModel>().Pause();
                UiNavigation.Instance.RegisterBackEvent(OnClickResume);
            }
        }

        public override void Hide()
        {
            base.Hide();
            if (IsPaused)
            {
                IsPaused = false;
                Time.timeScale = _timeScaleBefore;
                UiNavigation.Instance.UnregisterBackEvent(OnClickResume);
            }
        }

        private void OnClickResume()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // Hide restores time but does not resume the reel, so this call is what restarts it,
            // after time is running again.
            Hide();
            BF_App.Ioc.GetInstance<ReelViewModel>().Resume();
        }

        private void OnClickGiveUp()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // Hiding first restores the time scale, so the Landing state starts at the speed saved
            // before the pause.
            Hide();

            var fightingVm = BF_App.Ioc.GetInstance<FightingViewModel>();
            fightingVm.LandingGroupOpenDirection(LandingType.DistancFail);
            BF_App.Ioc.GetInstance<IFsmGetter>().GetFsm().ChangeState(InGameState.Landing);
        }
    }
}
