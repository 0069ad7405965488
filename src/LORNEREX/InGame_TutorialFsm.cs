/*
 * Runs a scripted tutorial fishing round as a coroutine state machine built on InGame_Fsm. It
 * registers each FsmState by name, and a coroutine method of the same name exists for each one.
 * Most states show their view controller, open a tutorial dialog and wait for it to finish, then
 * idle frame by frame while IsExecuteState holds, and hide their view once it turns false. The
 * static _tutorialVc is shared across states: Ready spawns it, later states drive dialogs through
 * it, and SuccessAfterReady despawns and clears it. Finishing the tutorial sets a saved player
 * flag, which IsCompleted reads.
 */
using System.Collections;

using SYSAFEN;
using BaseFrame;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

using GalaSoft.MvvmLight.Ioc;

namespace SYSAFEN
{
    public class InGame_TutorialFsm : InGame_Fsm
    {
        /// <summary>
        /// Ingame에서 사용하는 상태 값을 선언
        /// </summary>
        public enum FsmState
        {
            Idle,
            Ready,
            Casting,
            Fighting,
            Landing,
            Success,
            SuccessAfterReady,
        }

        /// <summary>
        /// Static, so it outlives any one instance; null means no tutorial view is spawned, which
        /// is what IsPlaying reports.
        /// </summary>
        private static InGame_TutorialViewController _tutorialVc;

        /// <summary>
        /// Registers all seven names from ToString; each string matches the name of a coroutine
        /// method below, so renaming an enum member means renaming its method too.
        /// </summary>
        protected override void ProcessCachedStates()
        {
            RegisterState(FsmState.Idle.ToString());
            RegisterState(FsmState.Ready.ToString());
            RegisterState(FsmState.Casting.ToString());
            RegisterState(FsmState.Fighting.ToString());
            RegisterState(FsmState.Landing.ToString());
            RegisterState(FsmState.Success.ToString());
            RegisterState(FsmState.SuccessAfterReady.ToString());
        }

        /// <summary>
        /// 상태 변경
        /// </summary>
        public void ChangeState(FsmState state)
        {
            // Logs the transition and forwards the enum's name to the string-based base overload.
            Debug.LogFormat("[FSM] Change : {0}", state.ToString());
            ChangeState(state.ToString());
        }

        /// <summary>
        /// 대기상태 (Idle)
        /// </summary>
        [UsedImplicitly]
        protected override IEnumerator Idle()
        {
            // Analytics label recorded on entering Idle, before the frame loop starts.
            BF_Analytics.Instance.AdbirxNewUserSession("TutoEnter");

            // The do-while always yields at least one frame, even if IsExecuteState is already
            // false on entry.
            do
            {
                yield return null;
            } while (IsExecuteState);
        }

        /// <summary>
        /// 준비상태
        /// </summary>
        [UsedImplicitly]
        private IEnumerator Ready()
        {
            // Ready again after a timed-out cast: the earlier tutorial view goes back to the pool.
            if (_tutorialVc != null) BF_PoolManager.Instance.DespawnUi(_tutorialVc.transform);
            // The view is parented under this object; zeroing the anchored position and size delta
            // leaves it at its anchors with no offset.
            var spawn = BF_PoolManager.Instance.SpawnUi("Tutorial_Ui", transform);
            spawn.gameObject.transform.rectTransform().anchoredPosition = Vector2.zero;
            spawn.gameObject.transform.rectTransform().sizeDelta = Vector2.zero;
            // Moved to last sibling so it draws above the other UI under the same parent.
            spawn.SetAsLastSibling();
            _tutorialVc = spawn.GetComponent<InGame_TutorialViewController>();

            BF_UiManager.Instance.ShowBaseInfoUi(false);

            ReadyVc.Show();

            BF_Analytics.Instance.AdbirxNewUserSession("TutoStart");

            // The reel start is triggered automatically, and only after the player has finished
            // the Ready dialog.
            _tutorialVc.OpenDialog(TutorialStep.Ready, true);
            yield return _tutorialVc.WaitForComplete();
            ReadyVc.ButtonReelStart();

            do
            {
                yield return null;
            } while (IsExecuteState);

            ReadyVc.Hide();
        }

        /// <summary>
        /// 캐스팅 미니게임상태
        /// </summary>
        [UsedImplicitly]
        private IEnumerator Casting()
        {
            BF_Analytics.Instance.AdbirxNewUserSession("TutoCast");

            CastingVc.Show();

            // The casting bar does not start until the lure dialog completes.
            _tutorialVc.OpenDialog(TutorialStep.LureAction, true);
            yield return _tutorialVc.WaitForComplete();

            BF_Analytics.Instance.AdbirxNewUserSession("TutoLure");

            CastingVc.PlayCastingBar();

            do
            {
                yield return null;
            } while (IsExecuteState);

            CastingVc.Hide();
        }

        /// <summary>
        /// 파이팅상태
        /// </summary>
        [UsedImplicitly]
        private IEnumerator Fighting()
        {
            BF_Analytics.Instance.AdbirxNewUserSession("TutoHook");

            FightingVc.Show();

            var reelVm = BF_App.Ioc.GetInstance<ReelViewModel>();
            var commandEventVc = FightingVc.GetCommandEventViewController();
            var distanceVc = FightingVc.GetDistanceViewController();
            var tensionGaugeBarVc = FightingVc.GetGaugeBarViewController().TentionBarVc;
            var bigChanceVm = FightingVc.GetBigChanceViewModel();
            var eventSystem = InGameSceneController.Ioc.GetInstance<InGame_EventSystem>();

            // Score and big-chance view models go manual and landing is locked, so the scripted
            // sequence below controls when the fish can be landed.
            eventSystem.ScoreVm.SetManual(true);
            bigChanceVm.SetManual(true);

            distanceVc.LockLanding();
            tensionGaugeBarVc.LockLanding();

            // The reel stays paused while the hook dialog is open and resumes once it completes.
            reelVm.Pause();

            _tutorialVc.OpenDialog(TutorialStep.FightingHook, true);
            yield return _tutorialVc.WaitForComplete();
            reelVm.Resume();

            yield return new WaitForSeconds(2.0f);

            // These locals are captured by the FightingVc callbacks; each WaitUntil polls them
            // once per frame.
            bool callDirectionEvent = false;
            bool callDirectionEventCompleted = false;

            FightingVc.onDirectionEvent = () => { callDirectionEvent = true; };
            FightingVc.onDirectionEventComplete = () => { callDirectionEventCompleted = true; };

            BF_Analytics.Instance.AdbirxNewUserSession("TutoDleft");
            // The direction is set before StartEvent so the arrow event picks it up.
            BB_GlobalData.moveDirection = Vector3.right;
            eventSystem.StartEvent(FightingEvent.Arrow);
            yield return new WaitUntil(() => callDirectionEvent);

            callDirectionEvent = false;

            reelVm.Pause();
            commandEventVc.Pause();

            _tutorialVc.OpenDialog(TutorialStep.FightingDirectionEvent, true);
            yield return _tutorialVc.WaitForComplete();

            reelVm.Resume();

            // Play continues until the first arrow event reports completion.
            yield return new WaitUntil(() => callDirectionEventCompleted);

            // Reset is required because the second arrow event waits on this same flag; without it
            // the WaitUntil below would pass at once.
            callDirectionEventCompleted = false;

            yield return new WaitForSeconds(0.5f);

            // Command events run for one second, then are paused again before the second arrow.
            commandEventVc.Resume();
            yield return new WaitForSeconds(1.0f);
            commandEventVc.Pause();

            BF_Analytics.Instance.AdbirxNewUserSession("TutoDright");
            BB_GlobalData.moveDirection = Vector3.left;
            eventSystem.StartEvent(FightingEvent.Arrow);
            yield return new WaitUntil(() => callDirectionEventCompleted);

            yield return new WaitForSeconds(0.5f);

            yield return new WaitForSeconds(2.0f);

            bool callBigChanceEvent = false;

            FightingVc.onBigChanceEvent = () => { callBigChanceEvent = true; };

            reelVm.Pause();
            commandEventVc.Pause();
            // Big chance leaves manual mode and is forced active so its event can be demonstrated.
            bigChanceVm.SetManual(false);

            FightingVc.SetBigChanceScore(100); // 버튼누르는 연출때 떨리는 것표현
            bigChanceVm.IsActiveEvent = true;

            _tutorialVc.OpenDialog(TutorialStep.FightingBigChance1, true);
            yield return _tutorialVc.WaitForComplete();

            // Plays a Down command once the first big-chance dialog is dismissed.
            FightingVc.PlayCommandEvent(BF_Enum.eFightingCommandType.Down);

            yield return new WaitUntil(() => callBigChanceEvent);

            bool callBigChanceEnterTrigger = false;
            // This callback is attached only after the big-chance event has fired, so earlier
            // entries are not counted.
            FightingVc.onEnterBigChance = () => { callBigChanceEnterTrigger = true; };

            reelVm.Pause();
            commandEventVc.Pause();

            _tutorialVc.OpenDialog(TutorialStep.FightingBigChance2, true);
            yield return _tutorialVc.WaitForComplete();

            reelVm.Resume();

            yield return new WaitUntil(() => callBigChanceEnterTrigger);

            BF_Analytics.Instance.AdbirxNewUserSession("TutoBigchance");


            bool callBigChanceEventCompleted = false;
            bool callBigChanceActiveTrigger = false;

            FightingVc.onBigChanceEventComplete = () => { callBigChanceEventCompleted = true; };
            // Activating big chance hides the dialog; leaving it reopens the second big-chance
            // dialog with false as its second argument, and this code does not wait on it.
            FightingVc.onActiveBigChance = () =>
            {
                callBigChanceActiveTrigger = true;
                _tutorialVc.CloseDialog();
            };
            FightingVc.onExitBigChance = () =>
            {
                _tutorialVc.OpenDialog(TutorialStep.FightingBigChance2, false);
            };

            // Proceeds as soon as big chance activates, or straight away if the event already
            // completed.
            yield return new WaitUntil(() => callBigChanceActiveTrigger || callBigChanceEventCompleted);

            _tutorialVc.OpenDialog(TutorialStep.FightingBigChance3, false);

            commandEventVc.Resume();
            reelVm.Resume();

            // Both command events and the reel run until the big-chance event finishes.
            yield return new WaitUntil(() => callBigChanceEventCompleted);

            _tutorialVc.StopBigChanceEvent();
            _tutorialVc.CloseDialog();

            yield return new WaitForSeconds(2.0f);

            // Only the distance lock is lifted here; the tension gauge stays locked until this
            // state exits.
            distanceVc.UnlockLanding();

            eventSystem.ScoreVm.SetManual(false);
            // Passes minus twice the stored fish UI distance, e.g. a distance of 50 passes -100.
            distanceVc.UpdateDistance(-BB_GlobalData.fishUiDistance * 2);

            do
            {
                yield return null;
            } while (IsExecuteState);

            // Tension-gauge landing is unlocked only when leaving Fighting.
            tensionGaugeBarVc.UnlockLanding();

            FightingVc.Hide();
        }

        /// <summary>
        /// 랜딩상태
        /// </summary>
        [UsedImplicitly]
        private IEnumerator Landing()
        {
            LandingVc.Show();

            do
            {
                yield return null;
            } while (IsExecuteState);

            LandingVc.Hide();
        }

        /// <summary>
        /// 성공 연출 상태
        /// </summary>
        [UsedImplicitly]
        private IEnumerator Success()
        {
            SuccessVc.Show();

            // The landing dialog shows over the success view, and the state only starts idling
            // once the dialog completes.
            _tutorialVc.OpenDialog(TutorialStep.Landing, true);
            yield return _tutorialVc.WaitForComplete();

            do
            {
                yield return null;
            } while (IsExecuteState);

            SuccessVc.Hide();
        }

        [UsedImplicitly]
        private IEnumerator SuccessAfterReady()
        {
            // The Ready view is shown again as the menu backdrop for the final dialog.
            ReadyVc.Show();

            _tutorialVc.OpenDialog(TutorialStep.MenuInto, true);
            yield return _tutorialVc.WaitForComplete();

            // The completion flag is saved before the popup and despawn, so it is already stored
            // by the time the view is gone.
            SetComplted();

            //! 튜토리얼 종료
            BF_Analytics.Instance.AdbirxNewUserSession("TutoEnd");
            _tutorialVc.InstantiateTutorialCompletedPopup();

            // Despawning and nulling the shared view makes IsPlaying return false from here on.
            BF_PoolManager.Instance.DespawnUi(_tutorialVc.transform);
            _tutorialVc = null;

            // The main view controller on the same object resets the game to its default state.
            var mainVc = transform.GetComponent<InGame_MainViewController>();
            mainVc.SetDefault();
            mainVc.ResetGame();

            do
            {
                yield return null;
            } while (IsExecuteState);

            ReadyVc.Hide();
        }


        /// <summary>
        /// Sets the tutorial-complete flag and writes player data to local storage.
        /// </summary>
        private static void SetComplted()
        {
            var data = BF_DataManager.Instance;
            data.playerData.PlayStateGroup.isCompletedTutorial = true;

            data.SavePlayerLocalData();
        }

        /// <summary>
        /// Reads the saved flag only; it stays false while a tutorial is still running.
        /// </summary>
        public static bool IsCompleted()
        {
            return BF_DataManager.Instance.playerData.PlayStateGroup.isCompletedTutorial;
        }

        /// <summary>
        /// True from Ready until SuccessAfterReady releases the view.
        /// </summary>
        public static bool IsPlaying()
        {
            return _tutorialVc != null;
        }
    }
}
