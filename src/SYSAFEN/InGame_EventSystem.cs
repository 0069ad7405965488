/*
 * Coordinates the in-fight events (a score sub-system, a big-chance sub-system and an escape
 * sub-system) and records in _eventType which major event is running. The constructor fetches the
 * fish and player view models from the container, builds the three sub-systems and wires each
 * one's end notification to EndEvent, which clears the recorded event and tells InGame_Equation
 * that none is active. Callers test conditions with CheckScoreEvent and CheckConditionEscapeEvent,
 * start events with StartEvent and drive Update. BigChance overrides the others, while Arrow and
 * Escape are refused while a higher-ranked event runs.
 */
using System;
using UniRx;

namespace SYSAFEN
{
    public class InGame_EventSystem
    {
        /// <summary>
        /// Records the running major event. None still allows a score event, which ScoreVm tracks
        /// on its own.
        /// </summary>
        FightingEvent _eventType = FightingEvent.None;
        FishViewModel _fishVM;
        PlayerViewModel _playerVm;

        public InGame_EventSystem()
        {
            _fishVM = BaseFrame.BF_App.Ioc.GetInstance<FishViewModel>();
            _playerVm = BaseFrame.BF_App.Ioc.GetInstance<PlayerViewModel>();

            ScoreVm = new ScoreEventViewModel(this);
            BigChanceEventVm = new BigChanceEventViewModel(this, _fishVM);
            EscapeEventSystem = new EscapeEventSystem();

            BigChanceEventVm.EventEnded += EndEvent;
            ScoreVm.EventEnded += EndEvent;
            EscapeEventSystem.RegisterEventEnded(EndEvent);
        }

        /// <summary>
        /// A score event counts here even when _eventType is None, because ScoreVm reports its own
        /// active state.
        /// </summary>
        public bool IsActiveAnyEvent { get { return IsActiveMajarEvent || ScoreVm.IsActiveScoreEvent; } }
        public bool IsActiveMajarEvent { get { return !(_eventType == FightingEvent.None); } }
        public bool IsActiveBigChance { get { return BigChanceEventVm.IsActive; } }
        public bool IsActiveEscapeEvent { get { return _eventType == FightingEvent.Escape; } }
        public bool IsActiveArrowEvent { get { return _eventType == FightingEvent.Arrow; } }

        /// <summary>
        /// Read only in Update. Setting it true skips auto scoring and the BigChance update but
        /// stops no event that has already started.
        /// </summary>
        public bool Pause { private get; set; }

        public ScoreEventViewModel ScoreVm { get; private set; }
        public BigChanceEventViewModel BigChanceEventVm { get; private set; }
        public EscapeEventSystem EscapeEventSystem { get; private set; }

        /// <summary>
        /// The same delegate is handed to the score and escape sub-systems, so both drive the one
        /// gauge.
        /// </summary>
        public void SetGaugeAnimation(Action<InGame_GaugeBarViewController.PunchStyle> gaugeAnimator)
        {
            ScoreVm.GaugeAnimation = gaugeAnimator;
            EscapeEventSystem.GaugeAnimation = gaugeAnimator;
        }

        public void Init()
        {
            ScoreVm.Init();
            BigChanceEventVm.Init();
            EscapeEventSystem.Init();

            _eventType = FightingEvent.None;
        }

        /// <summary>
        /// All three sub-systems call this when they finish, so whichever event ends resets both
        /// the local state and the equation's state.
        /// </summary>
        void EndEvent()
        {
            _eventType = FightingEvent.None;
            InGame_Equation.SetFightingEvent(FightingEventGroup.None, FightingEvent.None);
        }

        public void CheckScoreEvent(int eventScore)
        {
            // No score event can begin while any event runs or while the fish is at low HP.
            if (IsActiveAnyEvent || _fishVM.IsLowHp() == true)
                return;

            ScoreVm.CheckScoreEvent(eventScore);
        }

        public bool CheckConditionEscapeEvent(int hpSection, float extraRate)
        {
            if (_eventType == FightingEvent.BigChance || _eventType == FightingEvent.Arrow)
                return false;

            // Outside the tutorial, a player below level 5 never gets an escape event. During the
            // tutorial the level check is skipped.
            if(InGame_TutorialFsm.IsPlaying()==false)
                if (_playerVm.Level.Value < 5)
                    return false;
            return EscapeEventSystem.CheckCondition(hpSection, extraRate);
        }

        public void Update()
        {
            if (Pause == true)
                return;

            // Auto scoring follows the same gate as CheckScoreEvent, but BigChance keeps updating
            // whatever the state.
            if (IsActiveAnyEvent == false && _fishVM.IsLowHp() == false)
                ScoreVm.UpdateAutoScore();

            BigChanceEventVm.Update();
        }

        public void StartEvent(FightingEvent fightingEvent)
        {
            switch (fightingEvent)
            {
                case FightingEvent.BigChance:
                    {
                        // BigChance has no guard on the current type. The escape and score events
                        // are always stopped before it starts.
                        EscapeEventSystem.StopEvent();
                        ScoreVm.StopEvent();
                        InGame_Equation.SetFightingEvent(FightingEventGroup.None, FightingEvent.BigChance);
                        BigChanceEventVm.StartEvent();
                        break;
                    }
                case FightingEvent.Arrow:
                    if (_eventType == FightingEvent.BigChance)
                        return;
                    EscapeEventSystem.StopEvent();
                    ScoreVm.StopEvent();
                    // If the arrow event cannot start at this level, the method returns before
                    // Arrow is recorded, so _eventType keeps its earlier value.
                    if (ScoreVm.StartArrowEvent(_playerVm.Level.Value) == false)
                        return;
                    break;

                case FightingEvent.Escape:
                    if (_eventType == FightingEvent.BigChance || _eventType == FightingEvent.Arrow)
                        return;
                    InGame_Equation.SetFightingEvent(FightingEventGroup.None, FightingEvent.Escape);
                    EscapeEventSystem.StartEvent();
                    break;
            }

            // The switch has no default, so any other value, None included, is recorded here
            // without starting anything.
            _eventType = fightingEvent;
        }

        /// <summary>
        /// Stops every sub-system and clears the equation's event. _eventType is not reset in this
        /// method itself.
        /// </summary>
        public void StopEvent()
        {
            EscapeEventSystem.StopEvent();
            ScoreVm.StopEvent();
            BigChanceEventVm.StopEvent();
            InGame_Equation.SetFightingEvent(FightingEventGroup.None, FightingEvent.None);
        }
    }
}
