using System;
using BaseFrame;
using UniRx;

namespace SYSAFEN
{
    /// <summary>
    /// The fish's escape try. When the fish's HP crosses a checkpoint section (1 to 3), a roll out
    /// of 10000 decides whether it tries to escape: 2000, 3000 or 5000 by section, plus the boat
    /// sponsor's extra rate. One try per fight (Init). A try lasts 3.5, 4.0 or 4.5 seconds by
    /// section, shakes the fish and punches the gauge, then reports its end.
    /// </summary>
    public class EscapeEventSystem
    {
        private static readonly float[] SectionRates = { 2000f, 3000f, 5000f };
        private static readonly float[] SectionDurations = { 3.5f, 4.0f, 4.5f };

        private Action _eventEnded;
        private IDisposable _timer;
        private int _escapeCount;
        private int _section;

        public Action EscapeEventActive;
        public Action<InGame_GaugeBarViewController.PunchStyle> GaugeAnimation;

        public bool IsActive { get; private set; }
        public float Duration { get; private set; }

        public void RegisterEventEnded(Action onEnded)
        {
            _eventEnded += onEnded;
        }

        public void Init()
        {
            StopTimer();
            IsActive = false;
            _escapeCount = 0;
            _section = 0;
        }

        /// <summary>Rolls whether the fish tries to escape at this HP section.</summary>
        public bool CheckCondition(int hpSection, float extraRate)
        {
            if (IsActive || _escapeCount >= 1)
                return false;
            if (hpSection < 1 || hpSection > SectionRates.Length)
                return false;

            var escapeRate = Math.Min(10000f, Math.Max(0f, SectionRates[hpSection - 1] + extraRate));
            var ratio = new[] { escapeRate, 10000f - escapeRate };
            if (BF_Util.ProbabilityRandom(ratio) != 0)
                return false;

            _section = hpSection;
            return true;
        }

        public void StartEvent()
        {
            if (IsActive)
                return;

            var section = Math.Max(1, _section);
            _escapeCount++;
            IsActive = true;
            Duration = SectionDurations[Math.Min(section, SectionDurations.Length) - 1];

            BF_Sound.Instance.PlayEffect("FX_Warning");
            EscapeEventActive.CallSafe();
            GaugeAnimation.CallSafe(InGame_GaugeBarViewController.PunchStyle.Style3);

            StopTimer();
            _timer = Observable.Timer(TimeSpan.FromSeconds(Duration)).Subscribe(_ => EndEvent());
        }

        public void StopEvent()
        {
            if (!IsActive)
                return;
            EndEvent();
        }

        private void EndEvent()
        {
            StopTimer();
            IsActive = false;
            _eventEnded.CallSafe();
        }

        private void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }
    }
}
