/*
 * Schedules fighting events from a score that rises by one for roughly every two seconds of
 * UpdateEvent calls. CheckEventManager matches exact score values to event groups, and the score
 * wraps to zero at 58. Grouped events draw a weighted random index that either plays a gauge-bar
 * punch animation or starts an arrow command through SetArrowEvent. CheckEscapeEvent separately
 * rolls for an escape, allowed once between calls to Init. Callers share the public flags, and
 * Init must run first because it resolves the view models the checks use.
 */
using System;
using GalaSoft.MvvmLight.Ioc;
using JetBrains.Annotations;
using UnityEngine;
using Random = System.Random;
using Time = UnityEngine.Time;

namespace LORNEREX
{
    /// <summary>
    /// Marks the type as used for JetBrains code analysis, which suppresses unused-symbol warnings.
    /// </summary>
    [UsedImplicitly]
    public class InGame_EventSystem
    {
        public bool IsEscapeComplete;
        /// <summary>
        /// Set when an escape starts: 3.5, 4.0 or 4.5 seconds for escape types 1, 2 and 3.
        /// </summary>
        public float EscapeTargetTime;

        /// <summary>
        /// Seconds accumulated by UpdateEvent toward the next score point.
        /// </summary>
        private float _eventBaseTime;
        /// <summary>
        /// Counts started escapes; CheckEscapeEvent stops once it reaches 1, and only Init clears
        /// it.
        /// </summary>
        private int _escapeCount;
        /// <summary>
        /// Successful arrow events, raised by SetSuccessArrowEvent and read by
        /// GetArrowEventSuccessRate; only Init clears it.
        /// </summary>
        private int _arrowEventCount;
        /// <summary>
        /// While true, score-driven events are switched off.
        /// </summary>
        private bool _isManual;

        private PlayerViewModel _playerVm;
        private InGame_BigChanceViewModel _bigChanceVm;

        public bool IsEventManager { get; set; }
        public bool IsEventFighting { get; set; }
        public bool IsEscapeEvent { get; set; }

        public int Score { get; private set; }
        public EVVONEX.BF_Enum.eFightingEventGroup EventGroup { get; set; }

        /// <summary>
        /// Stays at -1 until a grouped event is drawn; ResetEvent leaves it unchanged.
        /// </summary>
        public int EventGroupIndex { get; private set; }

        public bool EventCommand { get; set; }

        public void SetManual(bool manual)
        {
            _isManual = manual;
        }

        /// <summary>
        /// Full reset for a new fight, including the score, escape count and arrow count that
        /// ResetEvent keeps.
        /// </summary>
        public void Init()
        {
            Score = 0;
            IsEventManager = true;
            IsEventFighting = false;
            IsEscapeEvent = false;
            EventGroup = EVVONEX.BF_Enum.eFightingEventGroup.None;
            EventGroupIndex = -1;
            _eventBaseTime = 0;
            EventCommand = false;
            _escapeCount = 0;
            IsEscapeComplete = false;
            _arrowEventCount = 0;
            EscapeTargetTime = 0f;
            _playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();
            _bigChanceVm = SimpleIoc.Default.GetInstance<InGame_BigChanceViewModel>();
        }

        /// <summary>
        /// Clears only the current event's state; the score and counters carry on.
        /// </summary>
        public void ResetEvent()
        {
            IsEventFighting = false;
            IsEscapeEvent = false;
            EventCommand = false;
            _eventBaseTime = 0f;
            EventGroup = EVVONEX.BF_Enum.eFightingEventGroup.None;
        }

        public void CheckEventManager(int eventScore)
        {
            if (_isManual) return;

            // Scoring pauses only when all four conditions hold: an event is running, the big
            // chance event is active, an escape is in progress and the manager is switched off.
            if (IsEventFighting && _bigChanceVm.IsActiveEvent && IsEscapeEvent == true && IsEventManager == false)
                return;

            // Groups trigger on exact scores, so the step of 1 from UpdateEvent reaches every
            // value in turn. The first event is GroupE at 6, then Stop at 14 and GroupA at 16.
            Score = Score + eventScore;

            if (Score == 16)
            {
                GetCommmonEventGroupIndex(EVVONEX.BF_Enum.eFightingEventGroup.GroupA);
            }
            else if (Score == 26 || Score == 38)
            {
                GetCommmonEventGroupIndex(EVVONEX.BF_Enum.eFightingEventGroup.GroupB);
            }
            else if (Score == 32 || Score == 44)
            {
                GetCommmonEventGroupIndex(EVVONEX.BF_Enum.eFightingEventGroup.GroupC);
            }
            else if (Score == 54)
            {
                GetCommmonEventGroupIndex(EVVONEX.BF_Enum.eFightingEventGroup.GroupD);
            }
            else if (Score == 6 || Score == 10 || Score == 22)
            {
                GetCommmonEventGroupIndex(EVVONEX.BF_Enum.eFightingEventGroup.GroupE);
            }
            else if (Score == 28 || Score == 40 || Score == 50 || Score == 56)
            {
                EventGroup = EVVONEX.BF_Enum.eFightingEventGroup.Arrow;

                SetArrowEvent();
            }
            else if (Score == 14 || Score == 20 || Score == 36 || Score == 48)
            {
                // Stop only raises the flags; no animation or command is played here.
                IsEventFighting = true;
                EventGroup = EVVONEX.BF_Enum.eFightingEventGroup.Stop;
            }

            // The check is >=, so a larger step that jumps past 58 still wraps. A score of exactly
            // 58 triggers no event.
            if (Score >= 58)
                Score = 0;
        }

        public void CheckEscapeEvent(int _type)
        {
            // Reads the big chance state through the current main UI rather than the view model
            // cached by Init.
            var uiNav = BF_Singleton_MonoBehaviour<UiNavigation>.Instance;
            var mainVc = uiNav.GetCurrentBaseUi<InGame_MainViewController>();
            var fightingVc = mainVc.GetFightingViewController();
            var bigChanceVm = fightingVc.GetBigChanceViewModel();

            if (_escapeCount >= 1)
                return;

            if (bigChanceVm.IsActiveEvent)
            {
                return;
            }

            // Only a sponsor boat in use changes the escape weight.
            var itemRate = 0f;

            if (_playerVm.GetUseSponsorItemIndex(EVVONEX.BF_Enum.eSponsorType.Boat) > 0)
            {
                itemRate = _playerVm.GetUseSponsorRecord(EVVONEX.BF_Enum.eSponsorType.Boat).escapeRateDown;
            }

            // Index 0 is the escape. Its weight is the type's base of 2000, 3000 or 5000 plus the
            // boat's escapeRateDown, and index 1 takes the rest of 10000. Example: type 2 with no
            // boat gives weights 3000 and 7000.
            var index = 0;
            var successRatio = new float[2];
            if (_type == 1)
            {
                successRatio[0] = 2000 + itemRate;
                successRatio[1] = 10000 - successRatio[0];
            }
            else if (_type == 2)
            {
                successRatio[0] = 3000 + itemRate;
                successRatio[1] = 10000 - successRatio[0];
            }
            else if (_type == 3)
            {
                successRatio[0] = 5000 + itemRate;
                successRatio[1] = 10000 - successRatio[0];
            }

            index = BF_Util.ProbabilityRandom(successRatio);

            if (index == 0)
            {
                if (_type == 1)
                {
                    EscapeTargetTime = 3.5f;
                }
                else if (_type == 2)
                {
                    EscapeTargetTime = 4.0f;
                }
                else if (_type == 3)
                {
                    EscapeTargetTime = 4.5f; ;
                }


                // When an escape starts, the warning plays, the manager is switched off, the
                // escape is counted, and global move speed is set to Fast with a 0.5 target time
                // before punch animation 5 plays.
                BF_Singleton<EVVONEX.BF_Sound>.Instance.PlayEffect("FX_Warning");
                IsEventManager = false;
                _escapeCount = _escapeCount + 1;
                IsEscapeEvent = true;

                BB_GlobalData.curMoveSpeed = EVVONEX.BF_Enum.eMoveSpeedType.Fast;
                BB_GlobalData.curMoveTargetTime = 0.5f;
                PlayEventAnimation(5);
            }
        }

        /// <summary>
        /// Marks an event as running, draws a weighted index for the group and acts on it. The
        /// index is stored in EventGroupIndex and returned, though CheckEventManager ignores the
        /// return value.
        /// </summary>
        int GetCommmonEventGroupIndex(EVVONEX.BF_Enum.eFightingEventGroup _group)
        {
            IsEventFighting = true;
            EventGroup = _group;

            var index = 0;
            var successRatio = new float[4];

            // Groups A and C weight all four outcomes equally, B and D give the last outcome 1000
            // of 10000, and E gives indexes 0 and 1 no weight.
            if (_group == EVVONEX.BF_Enum.eFightingEventGroup.GroupA)
            {
                successRatio[0] = 2500;
                successRatio[1] = 2500;
                successRatio[2] = 2500;
                successRatio[3] = 2500;
            }
            else if (_group == EVVONEX.BF_Enum.eFightingEventGroup.GroupB)
            {
                successRatio[0] = 3000;
                successRatio[1] = 3000;
                successRatio[2] = 3000;
                successRatio[3] = 1000;
            }
            else if (_group == EVVONEX.BF_Enum.eFightingEventGroup.GroupC)
            {
                successRatio[0] = 2500;
                successRatio[1] = 2500;
                successRatio[2] = 2500;
                successRatio[3] = 2500;
            }
            else if (_group == EVVONEX.BF_Enum.eFightingEventGroup.GroupD)
            {
                successRatio[0] = 3000;
                successRatio[1] = 3000;
                successRatio[2] = 3000;
                successRatio[3] = 1000;
            }
            else if (_group == EVVONEX.BF_Enum.eFightingEventGroup.GroupE)
            {
                successRatio[0] = 0;
                successRatio[1] = 0;
                successRatio[2] = 5000;
                successRatio[3] = 5000;
            }

            index = BF_Util.ProbabilityRandom(successRatio);

            // In groups A and C the last outcome starts an arrow event, and in B and D it plays
            // animation 3. In E, outcomes 2 and 3 both start an arrow event.
            if (_group == EVVONEX.BF_Enum.eFightingEventGroup.GroupA)
            {
                if (index == 0)
                {
                    PlayEventAnimation(0);
                }
                else if (index == 1)
                {
                    PlayEventAnimation(1);
                }
                else if (index == 2)
                {
                    PlayEventAnimation(2);
                }
                else if (index == 3)
                {
                    SetArrowEvent();
                }
            }
            else if (_group == EVVONEX.BF_Enum.eFightingEventGroup.GroupB)
            {
                if (index == 0)
                {
                    PlayEventAnimation(0);
                }
                else if (index == 1)
                {
                    PlayEventAnimation(1);
                }
                else if (index == 2)
                {
                    PlayEventAnimation(2);
                }
                else if (index == 3)
                {
                    PlayEventAnimation(3);
                }
            }
            else if (_group == EVVONEX.BF_Enum.eFightingEventGroup.GroupC)
            {
                if (index == 0)
                {
                    PlayEventAnimation(0);
                }
                else if (index == 1)
                {
                    PlayEventAnimation(1);
                }
                else if (index == 2)
                {
                    PlayEventAnimation(2);
                }
                else if (index == 3)
                {
                    SetArrowEvent();
                }
            }
            else if (_group == EVVONEX.BF_Enum.eFightingEventGroup.GroupD)
            {
                if (index == 0)
                {
                    PlayEventAnimation(0);
                }
                else if (index == 1)
                {
                    PlayEventAnimation(1);
                }
                else if (index == 2)
                {
                    PlayEventAnimation(2);
                }
                else if (index == 3)
                {
                    PlayEventAnimation(3);
                }
            }
            else if (_group == EVVONEX.BF_Enum.eFightingEventGroup.GroupE)
            {
                if (index == 0)
                {
                    PlayEventAnimation(3);
                }
                else if (index == 1)
                {
                    PlayEventAnimation(3);
                }
                else if (index == 2)
                {
                    SetArrowEvent();
                }
                else if (index == 3)
                {
                    SetArrowEvent();
                }
            }

            EventGroupIndex = index;

            return index;
        }

        /// <summary>
        /// Maps six indexes onto three punch styles: 0 and 4 use Style1, 1 and 3 use Style2, and 2
        /// and 5 use Style3. Any other index, or no current main UI, does nothing.
        /// </summary>
        private static void PlayEventAnimation(int _index)
        {
            var uiNav = BF_Singleton_MonoBehaviour<UiNavigation>.Instance;
            var mainVc = uiNav.GetCurrentBaseUi<InGame_MainViewController>();
            if (mainVc == null)
                return;

            var gaugeBarVc = mainVc.GetFightingViewController().GetGaugeBarViewController();

            if (_index == 0)
            {
                gaugeBarVc.PlayPunchAnimation(InGame_GaugeBarViewController.PunchStyle.Style1);
            }

            if (_index == 1)
            {
                gaugeBarVc.PlayPunchAnimation(InGame_GaugeBarViewController.PunchStyle.Style2);
            }

            if (_index == 2)
            {
                gaugeBarVc.PlayPunchAnimation(InGame_GaugeBarViewController.PunchStyle.Style3);
            }

            if (_index == 3)
            {
                gaugeBarVc.PlayPunchAnimation(InGame_GaugeBarViewController.PunchStyle.Style2);
            }

            if (_index == 4)
            {
                gaugeBarVc.PlayPunchAnimation(InGame_GaugeBarViewController.PunchStyle.Style1);
            }

            if (_index == 5)
            {
                gaugeBarVc.PlayPunchAnimation(InGame_GaugeBarViewController.PunchStyle.Style3);
            }
        }

        /// <summary>
        /// The punch animation and the running flag are applied before the big chance check, so
        /// they take effect even when the arrow command is skipped.
        /// </summary>
        public void SetArrowEvent()
        {
            PlayEventAnimation(4);

            IsEventFighting = true;

            var uiNav = BF_Singleton_MonoBehaviour<UiNavigation>.Instance;
            var mainVc = uiNav.GetCurrentBaseUi<InGame_MainViewController>();
            var fightingVc = mainVc.GetFightingViewController();

            var bigChanceVm = fightingVc.GetBigChanceViewModel();

            if (bigChanceVm.IsActiveEvent &&
                !IsEventManager)
                return;

            // The command is Left only when the global move direction equals Vector3.left; any
            // other direction gives Right.
            fightingVc.PlayCommandEvent(BB_GlobalData.moveDirection == Vector3.left
                ? EVVONEX.BF_Enum.eFightingCommandType.Left
                : EVVONEX.BF_Enum.eFightingCommandType.Right);
        }

        /// <summary>
        /// Called per frame. Once more than 2 seconds have built up, the next call resets the timer
        /// and adds one point instead of adding that frame's time. At 60 frames per second that is
        /// about 121 frames per point.
        /// </summary>
        public void UpdateEvent()
        {
            if (_eventBaseTime <= 2f)
            {
                _eventBaseTime = _eventBaseTime + Time.deltaTime;
            }
            else
            {
                _eventBaseTime = 0;
                CheckEventManager(1);
            }
        }

        /// <summary>
        /// Bonus percent from successful arrow events: 0 for none or one, then 3 more per success,
        /// up to 15 from six on. Example: four successes give 9.
        /// </summary>
        public int GetArrowEventSuccessRate()
        {
            var percent = 0;

            if (_arrowEventCount == 1)
            {
                percent = 0;
            }
            else if (_arrowEventCount == 2)
            {
                percent = 3;
            }
            else if (_arrowEventCount == 3)
            {
                percent = 6;
            }
            else if (_arrowEventCount == 4)
            {
                percent = 9;
            }
            else if (_arrowEventCount == 5)
            {
                percent = 12;
            }
            else if (_arrowEventCount >= 6)
            {
                percent = 15;
            }

            return percent;
        }

        public void SetSuccessArrowEvent()
        {
            _arrowEventCount++;
        }
    }
}
