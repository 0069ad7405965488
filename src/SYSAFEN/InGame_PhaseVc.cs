using System;
using BaseFrame;

namespace SYSAFEN
{
    /// <summary>
    /// Static access to the phase views of the running InGame_Ui (InGame_MainViewController.Current),
    /// for the tutorial state machine.
    /// </summary>
    public static class ReadyVc
    {
        private static ReadyViewController Vc { get { return InGame_MainViewController.Current.ReadyVc; } }

        public static void Show() { Vc.Show(); }
        public static void Hide() { if (Vc.IsVisible) Vc.Hide(); }
        public static void ButtonReelStart() { Vc.ButtonReelStart(); }
    }

    public static class CastingVc
    {
        private static InGame_CastingViewController Vc { get { return InGame_MainViewController.Current.CastingVc; } }

        public static void Show() { Vc.Show(); }
        public static void Hide() { if (Vc.IsVisible) Vc.Hide(); }
        public static void PlayCastingBar() { Vc.PlayCastingBar(); }
    }

    public static class LandingVc
    {
        private static LandingViewController Vc { get { return InGame_MainViewController.Current.LandingVc; } }

        public static void Show() { Vc.Show(); }
        public static void Hide() { if (Vc.IsVisible) Vc.Hide(); }
    }

    /// <summary>The Success phase is the catch result screen.</summary>
    public static class SuccessVc
    {
        private static InGame_ResultViewController Vc { get { return InGame_MainViewController.Current.ResultVc; } }

        public static void Show() { Vc.Show(); }
        public static void Hide() { if (Vc.IsVisible) Vc.Hide(); }
    }

    /// <summary>
    /// The fight view and its parts. The direction events of the older fight screen are the arrow
    /// events of FightingViewController; its command event view is the reel's arrow prompt.
    /// </summary>
    public static class FightingVc
    {
        private static FightingViewController Vc { get { return InGame_MainViewController.Current.FightingVc; } }

        private static InGame_EventSystem EventSystem
        {
            get { return InGameSceneController.Ioc.GetInstance<InGame_EventSystem>(); }
        }

        public static void Show() { Vc.Show(); }
        public static void Hide() { if (Vc.IsVisible) Vc.Hide(); }

        public static InGame_ArrowEventTrigger GetCommandEventViewController()
        {
            return Vc.GetComponentInChildren<InGame_ReelViewController>(true).GetArrowEventTrigger();
        }

        public static InGame_DistanceViewController GetDistanceViewController()
        {
            return Vc.GetDistanceViewController();
        }

        public static InGame_GaugeBarViewController GetGaugeBarViewController()
        {
            return Vc.GaugeBarVc;
        }

        public static InGame_BigChanceControl GetBigChanceViewModel()
        {
            return new InGame_BigChanceControl(EventSystem);
        }

        /// <summary>Adds to the big chance gauge.</summary>
        public static void SetBigChanceScore(int score)
        {
            EventSystem.BigChanceEventVm.IncreaseScore(score);
        }

        /// <summary>A Down command starts the big chance; Left/Right start an arrow event.</summary>
        public static void PlayCommandEvent(BF_Enum.eFightingCommandType commandType)
        {
            switch (commandType)
            {
                case BF_Enum.eFightingCommandType.Left:
                case BF_Enum.eFightingCommandType.Right:
                    BB_GlobalData.moveDirection = commandType == BF_Enum.eFightingCommandType.Left
                        ? UnityEngine.Vector3.left
                        : UnityEngine.Vector3.right;
                    EventSystem.StartEvent(FightingEvent.Arrow);
                    break;
                default:
                    InGame_BigChanceControl.Armed = false;
                    EventSystem.StartEvent(FightingEvent.BigChance);
                    break;
            }
        }

        public static Action onDirectionEvent { set { Vc.onArrowEvent = value; } }
        public static Action onDirectionEventComplete { set { Vc.onArrowEventComplete = value; } }
        public static Action onBigChanceEvent { set { Vc.onBigChanceEvent = value; } }
        public static Action onBigChanceEventComplete { set { Vc.onBigChanceEventComplete = value; } }
        public static Action onEnterBigChance { set { Vc.onEnterBigChance = value; } }
        public static Action onActiveBigChance { set { Vc.onActiveBigChance = value; } }
        public static Action onExitBigChance { set { Vc.onExitBigChance = value; } }
    }

    /// <summary>
    /// The tutorial's hold on the big chance. Manual stops the event system's own updates (no
    /// auto score, no big chance from a full gauge) so only the script starts events;
    /// IsActiveEvent arms the big chance the next Down command starts (or is the running one).
    /// </summary>
    public class InGame_BigChanceControl
    {
        private readonly InGame_EventSystem _eventSystem;

        public static bool Armed { get; set; }

        public InGame_BigChanceControl(InGame_EventSystem eventSystem)
        {
            _eventSystem = eventSystem;
        }

        public void SetManual(bool manual)
        {
            _eventSystem.Pause = manual;
        }

        public bool IsActiveEvent
        {
            get { return Armed || _eventSystem.BigChanceEventVm.IsActive; }
            set
            {
                Armed = value;
                if (!value && _eventSystem.BigChanceEventVm.IsActive)
                    _eventSystem.BigChanceEventVm.StopEvent();
            }
        }
    }
}
