/*
 * Drives timed fishing-fight events from a running score. UpdateAutoScore adds one point about
 * every two seconds, and CheckScoreEvent maps exact score values to one of three things: a
 * weighted pick from a group table, a tension tie-up event, or an arrow event routed through
 * InGame_EventSystem. The score wraps after 58. Timed events store the current group and event
 * through SetEventValue, play a gauge animation, and end through a UniRx timer that calls
 * EndEvent, which raises EventEnded and then Reset, disposing all three timers. Arrow events run
 * through StartArrowEvent and EndArrowEvent, which count successes for GetBigChanceExtraScore and
 * notify listeners through the public delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using UniRx;
using UnityEngine;

namespace SYSAFEN
{
    public class ScoreEventViewModel         
    {                
        private int _score;
        private float _baseScoreElapsedTime;
        private int _numberOfArrowEventSuccess;

        /// <summary>
        /// When true, CheckScoreEvent ignores incoming points entirely, so the score neither grows
        /// nor triggers events.
        /// </summary>
        private bool _isManual;

        public System.Action ArrowEventActive;
        public System.Action<InGame_GaugeBarViewController.PunchStyle> GaugeAnimation;
        public System.Action<bool> ArrowEventResult;
        public System.Action ArrowEventEnd;

        /// <summary>
        /// Indexed by the number of successful arrow events minus one, clamped to the last entry:
        /// one success gives 0, two give 3, six or more give 15.
        /// </summary>
        private readonly List<int> _arrowEventRates = new List<int>()
        {
            0,
            3,
            6,
            9,
            12,
            15
        };

        /// <summary>
        /// Each group lists candidate events with Rate weights. A Duration of zero or below makes
        /// StartScoreEvent draw a random duration. Arrow entries never use their Duration because
        /// they are started through the event system.
        /// </summary>
        private readonly Dictionary<FightingEventGroup, ScoreEventDesc[]> _eventDescDic = new Dictionary<FightingEventGroup, ScoreEventDesc[]>()
        {
            {FightingEventGroup.GroupA, new ScoreEventDesc []
                {
                    new ScoreEventDesc { Rate = 250, Duration = 3f, EventType = FightingEvent.FishStrengthVar},
                    new ScoreEventDesc { Rate = 250, Duration = 3f, EventType = FightingEvent.TensionVar}, 
                    new ScoreEventDesc { Rate = 250, Duration = 3f, EventType = FightingEvent.FishDexVar}, 
                    new ScoreEventDesc { Rate = 250, Duration = 3.5f, EventType = FightingEvent.Arrow},
                }
            },

            {FightingEventGroup.GroupB, new ScoreEventDesc []
                {
                    new ScoreEventDesc { Rate = 300, Duration = 3f, EventType = FightingEvent.FishStrengthVar},
                    new ScoreEventDesc { Rate = 300, Duration = 3f, EventType = FightingEvent.TensionVar}, 
                    new ScoreEventDesc { Rate = 300, Duration = 3f, EventType = FightingEvent.FishDexVar}, 
                    new ScoreEventDesc { Rate = 100, Duration = -1.0f, EventType = FightingEvent.TensionTieUp}

                }
            },

            {FightingEventGroup.GroupC, new ScoreEventDesc []
                {
                    new ScoreEventDesc { Rate = 250, Duration = 3f, EventType = FightingEvent.FishStrengthVar},
                    new ScoreEventDesc { Rate = 250, Duration = 3f, EventType = FightingEvent.TensionVar}, 
                    new ScoreEventDesc { Rate = 250, Duration = 3f, EventType = FightingEvent.FishDexVar}, 
                    new ScoreEventDesc { Rate = 250, Duration = 3.5f, EventType = FightingEvent.Arrow},
                }
            },

            {FightingEventGroup.GroupD, new ScoreEventDesc []
                {
                    new ScoreEventDesc { Rate = 300, Duration = 3f, EventType = FightingEvent.FishStrengthVar},
                    new ScoreEventDesc { Rate = 300, Duration = 3f, EventType = FightingEvent.TensionVar}, 
                    new ScoreEventDesc { Rate = 300, Duration = 3f, EventType = FightingEvent.FishDexVar}, 
                    new ScoreEventDesc { Rate = 100, Duration = -1.0f, EventType = FightingEvent.TensionTieUp}

                }
            },

            {FightingEventGroup.GroupE, new ScoreEventDesc []
                {
                    new ScoreEventDesc { Rate = 300, Duration = -1.0f, EventType = FightingEvent.TensionTieUp},
                    new ScoreEventDesc { Rate = 300, Duration = -1.0f, EventType = FightingEvent.TensionTieUp},
                    new ScoreEventDesc { Rate = 200, Duration = 3.5f, EventType = FightingEvent.Arrow},
                    new ScoreEventDesc { Rate = 200, Duration = 3.5f, EventType = FightingEvent.Arrow},
                }
            },
        };

        private readonly InGame_EventSystem _eventSystem;

        /// <summary>
        /// Reset disposes all three timers, so ending or replacing any event cancels every pending
        /// timer callback.
        /// </summary>
        private IDisposable _disposatorArrowEventTimer;
        private IDisposable _disposatorMiscEventTimer;
        private IDisposable _disposatorTensionHold;

        public bool IsActiveScoreEvent { get; set; }
        public FightingEventGroup EventGroup { get; private set; }
        public FightingEvent EventGroupIndex { get; private set; }
        public bool IsTensionHold { get; set; }

        public event Action EventEnded;

        public ScoreEventViewModel(InGame_EventSystem eventSystem)
        {
            _eventSystem = eventSystem;
        }

        public void SetManual(bool manual)
        {
            _isManual = manual;
        }

        /// <summary>
        /// Clears the per-fight counters that Reset leaves alone, then resets the event state.
        /// </summary>
        public void Init()
        {
            _score = 0;
            _numberOfArrowEventSuccess = 0;
            
            Reset();
        }

        /// <summary>
        /// Cancels the current event without raising EventEnded. The score and the arrow success
        /// count survive, and the auto-score clock restarts from zero.
        /// </summary>
        public void Reset()
        {
            IsActiveScoreEvent = false;
            IsTensionHold = false;

            SetEventValue(FightingEventGroup.None, FightingEvent.None);
            _baseScoreElapsedTime = 0f;

            _disposatorTensionHold.DisposeSafe();
            _disposatorArrowEventTimer.DisposeSafe();
            _disposatorMiscEventTimer.DisposeSafe();
        }

        /// <summary>
        /// Keeps these properties and InGame_Equation in step, so the equation sees the same event
        /// as this view model.
        /// </summary>
        private void SetEventValue(FightingEventGroup group, FightingEvent index)
        {
            EventGroup = group;
            EventGroupIndex = index;

            InGame_Equation.SetFightingEvent(group, index);
        }

        /// <summary>
        /// The None check stops a repeated call, or a call with no event running, from raising
        /// EventEnded again. EventEnded fires before Reset, so handlers can still read the group
        /// and event that are ending.
        /// </summary>
        private void EndEvent()
        {
            if (EventGroupIndex == FightingEvent.None)
                return;
            
            Debug.LogFormat("[EventSystem] {0} 이벤트 종료", EventGroupIndex);
            
            EventEnded.CallSafe();
            Reset();
        }

        /// <summary>
        /// Only exact score values trigger anything, so a call with eventScore above one can skip a
        /// trigger. With UpdateAutoScore passing 1, the cycle is: 6 and 10 group E, 14 tie-up, 16
        /// group A, 20 tie-up, 22 E, 26 B, 28 arrow, 32 C, 36 tie-up, 38 B, 40 arrow, 44 C, 48
        /// tie-up, 50 arrow, 54 D, 56 arrow.
        /// </summary>
        public void CheckScoreEvent(int eventScore)
        {
            if (_isManual)
                return;

            _score += eventScore;

            if (_score == 16) StartGroupEvent(FightingEventGroup.GroupA);
            else if (_score == 26 || _score == 38) StartGroupEvent(FightingEventGroup.GroupB);
            else if (_score == 32 || _score == 44) StartGroupEvent(FightingEventGroup.GroupC);
            else if (_score == 54) StartGroupEvent(FightingEventGroup.GroupD);

            else if (_score == 6 || _score == 10 || _score == 22) StartGroupEvent(FightingEventGroup.GroupE);

            else if (_score == 14 || _score == 20 || _score == 36 || _score == 48) 
                StartScoreEvent(FightingEventGroup.TensionTieUp, FightingEvent.TensionTieUp);

            else if (_score == 28 || _score == 40 || _score == 50 || _score == 56) 
                _eventSystem.StartEvent(FightingEvent.Arrow);

            // The wrap runs after the checks, so a score of 58 triggers nothing and the next point
            // counts as 1.
            if (_score >= 58) _score = 0;
        }

        /// <summary>
        /// Groups absent from the table, such as None, are ignored before anything is cancelled.
        /// </summary>
        private void StartGroupEvent(FightingEventGroup eventGroup)
        {
            if (_eventDescDic.ContainsKey(eventGroup) == false) 
                return;

            // Any running event and its timers are dropped first, without EventEnded, so the new
            // event replaces it.
            Reset();
            var eventDesc = _eventDescDic[eventGroup];

            // The Rate values are passed to BF_Util.ProbabilityRandom as weights. In group B, for
            // example, the three variations hold 900 of the 1000 total and the tie-up holds 100.
            var rates = eventDesc.Select(x => x.Rate).ToArray();
            var idx = BF_Util.ProbabilityRandom(rates);

            var desc = eventDesc[idx];

            // Arrow picks are handed to the event system instead of starting here; every other
            // pick becomes a timed score event using the table's duration.
            if (desc.EventType == FightingEvent.Arrow) _eventSystem.StartEvent(desc.EventType);
            else StartScoreEvent(eventGroup, desc.EventType, desc.Duration);
        }

        /// <summary>
        /// A duration of zero or less is replaced by a random one between 2 and 6 seconds, cut to
        /// one decimal: a draw of 3.47 becomes 34.7, truncates to 34, then gives 3.4.
        /// </summary>
        private void StartScoreEvent(FightingEventGroup eventGroup, FightingEvent eventType, float duration = -1)
        {
            if (duration <= 0) duration = (int)(BF_Util.RandomRange(2f, 6f) * 10f) * .1f;

            IsActiveScoreEvent = true;
            SetEventValue(eventGroup, eventType);
            PlayScoreEventGaugeAnimation(duration);

            _disposatorMiscEventTimer.DisposeSafe();
            // Observable.Interval would repeat, but its first tick calls EndEvent, whose Reset
            // disposes this subscription, so the event ends once after the duration.
            _disposatorMiscEventTimer = Observable.Interval(TimeSpan.FromSeconds(duration)).Subscribe(_ => EndEvent());
        }

        /// <summary>
        /// Reads EventGroupIndex, so it must run after SetEventValue; an event with no case here,
        /// such as None, plays no animation.
        /// </summary>
        private void PlayScoreEventGaugeAnimation(float duration)
        {
            Debug.LogFormat("[EventSystem] {0} 이벤트 시작, Duration {1:0.000}", EventGroupIndex, duration);
            switch (EventGroupIndex)
            {
                case FightingEvent.FishStrengthVar: GaugeAnimation.CallSafe(InGame_GaugeBarViewController.PunchStyle.Style1); break;
                case FightingEvent.TensionVar: GaugeAnimation.CallSafe(InGame_GaugeBarViewController.PunchStyle.Style2); break;
                case FightingEvent.FishDexVar: GaugeAnimation.CallSafe(InGame_GaugeBarViewController.PunchStyle.Style3); break;

                case FightingEvent.Arrow: GaugeAnimation.CallSafe(InGame_GaugeBarViewController.PunchStyle.Style1); break;
                case FightingEvent.TensionTieUp: GaugeAnimation.CallSafe(InGame_GaugeBarViewController.PunchStyle.Style2); break;
            }
        }

        /// <summary>
        /// Zero successes give 0; any other count reads the clamped entry of _arrowEventRates.
        /// </summary>
        public int GetBigChanceExtraScore()
        {
            return _numberOfArrowEventSuccess == 0
                ? 0
                : _arrowEventRates[Mathf.Clamp(_numberOfArrowEventSuccess - 1, 0, _arrowEventRates.Count - 1)];
        }

        /// <summary>
        /// Outside the tutorial, players below level 5 get a tension tie-up event instead and the
        /// call returns false. That path skips Reset and only replaces the event timer.
        /// </summary>
        public bool StartArrowEvent(int playerLevel)
        {
            if (InGame_TutorialFsm.IsPlaying() == false && playerLevel < 5)
            {
                Debug.Log($"[EventSystem] 방향 이벤트 레벨 제한 대신 TensionTieUp 발동");
                StartScoreEvent(FightingEventGroup.TensionTieUp, FightingEvent.TensionTieUp);
                return false;
            }

            Reset();

            IsActiveScoreEvent = true;
            SetEventValue(FightingEventGroup.Arrow, FightingEvent.Arrow);
            PlayScoreEventGaugeAnimation(3.5f);

            ArrowEventActive.CallSafe();

            // Changes the fish speed through FishViewModel.SetSpeed each time an arrow event
            // actually starts.
            var model = BF_App.Ioc.GetInstance<FishViewModel>();
            model.SetSpeed(4, .5f);

            // In the tutorial no timeout is scheduled, so the arrow event lasts until
            // EndArrowEvent or StopEvent is called.
            if (InGame_TutorialFsm.IsPlaying() == false)
            {
                _disposatorArrowEventTimer.DisposeSafe();
                _disposatorArrowEventTimer = Observable.Interval(TimeSpan.FromSeconds(3.5f)).Subscribe(_ => { EndArrowEvent(false); });
            }

            return true;
        }

        public void EndArrowEvent(bool success)
        {
            // The timeout is cancelled first so that a late tick cannot report a failure after the
            // result is known.
            _disposatorArrowEventTimer.DisposeSafe();

            // On success the event stays active for one more second with IsTensionHold set.
            // ArrowEventResult fires at once, while EndEvent and ArrowEventEnd wait for the hold
            // timer, which fires once because EndEvent's Reset disposes it.
            if (success)
            {
                _numberOfArrowEventSuccess++;
                IsTensionHold = true;

                _disposatorTensionHold.DisposeSafe();
                _disposatorTensionHold = Observable.Interval(TimeSpan.FromSeconds(1))
                                                   .Subscribe(_ =>
                                                   {
                                                       EndEvent();
                                                       ArrowEventEnd.CallSafe();
                                                   });
                
                ArrowEventResult.CallSafe(success);
            }
            else
            {
                Debug.LogFormat($"[EventSystem] 방향 이벤트 실패");

                // On failure the event ends before the result and end callbacks run, so listeners
                // already see no active event.
                EndEvent();
                ArrowEventResult.CallSafe(success);
                ArrowEventEnd.CallSafe();
            }
        }

        /// <summary>
        /// Does nothing when no event is active. Otherwise it ends the event, raising EventEnded,
        /// and reports an interrupted arrow event as a failed result without calling ArrowEventEnd.
        /// </summary>
        public void StopEvent()
        {
            if (IsActiveScoreEvent == false)
                return;
            
            // The arrow check is taken before EndEvent because EndEvent resets EventGroupIndex to
            // None.
            var eventGroupIndex = EventGroupIndex == FightingEvent.Arrow;
            EndEvent();
            
            if (eventGroupIndex)
            {
                ArrowEventResult.CallSafe(false);
                Debug.LogFormat("[EventSystem] 방향 이벤트 실패");
            }
        }

        /// <summary>
        /// Accumulates Time.deltaTime until the total exceeds 2 seconds. The next call then zeroes
        /// it and adds one point instead of accumulating, so a point lands about every two seconds
        /// plus one call.
        /// </summary>
        public void UpdateAutoScore()
        {
            if (_baseScoreElapsedTime <= 2f)
            {
                _baseScoreElapsedTime += Time.deltaTime;
                return;
            }
            
            _baseScoreElapsedTime = 0f;
            CheckScoreEvent(1);
        }

        /// <summary>
        /// Rate is a relative weight within its group. Duration is in seconds, and zero or less
        /// means a random duration.
        /// </summary>
        private struct ScoreEventDesc
        {
            public float Rate;
            public float Duration;

            public FightingEvent EventType;
        }
    }
}
