using System;
using BaseFrame;
using UniRx;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// The big chance: the score (0..100) charges from reeling, hits and events; when full the fight's event
    /// system starts the big chance (onReady); the trigger or, after AUTO_FIRE_SECONDS, the model itself fires it
    /// (ActivateForce) and the score drains; while it lasts the rod hits on its own (IsAttackableTime); at 0 it
    /// ends (EventEnded) and counts one more big chance.
    /// </summary>
    public class BigChanceEventViewModel
    {
        public const float MAX_SCORE = 100f;
        /// <summary>Seconds a ready big chance waits for the trigger before it fires by itself.</summary>
        public const float AUTO_FIRE_SECONDS = 2f;
        /// <summary>A gain this big or more comes from a bonus (the gauge plays its gain effect).</summary>
        public const float BONUS_GAIN = 5f;

        private readonly InGame_EventSystem _eventSystem;
        private readonly FishViewModel _fishVm;
        private float _score;
        private bool _draining;
        private float _readyTime;
        private float _attackElapsed;
        private float _attackInterval;

        public event Action onReady;
        public event Action EventEnded;

        /// <summary>score / 100, for the gauge.</summary>
        public readonly FloatReactiveProperty NormalizeScore = new FloatReactiveProperty(0f);

        public BigChanceEventViewModel(InGame_EventSystem eventSystem, FishViewModel fishVm)
        {
            _eventSystem = eventSystem;
            _fishVm = fishVm;
        }

        /// <summary>The big chance is on (from ready to the end of the drain).</summary>
        public bool IsActive { get; private set; }

        /// <summary>The player holds the big-chance trigger (set by the fight screen).</summary>
        public bool IsActiveSkill { get; set; }

        /// <summary>Big chances finished in this fight.</summary>
        public int NumberOfBigChance { get; private set; }

        /// <summary>The last gain was a bonus; the gauge reads and clears it.</summary>
        public bool IsLastGainByBonus { get; set; }

        public float Score { get { return _score; } }

        public void Init()
        {
            IsActive = false;
            IsActiveSkill = false;
            IsLastGainByBonus = false;
            NumberOfBigChance = 0;
            _draining = false;
            _attackElapsed = 0f;
            _attackInterval = 0f;
            SetScore(0f);
        }

        private void SetScore(float value)
        {
            _score = Mathf.Clamp(value, 0f, MAX_SCORE);
            NormalizeScore.Value = _score / MAX_SCORE;
        }

        /// <summary>Charges the gauge (not while the big chance runs); a full gauge starts the big chance.</summary>
        public void IncreaseScore(float score)
        {
            if (IsActive || score <= 0f)
                return;
            IsLastGainByBonus = score >= BONUS_GAIN;
            SetScore(_score + score);
            if (_score >= MAX_SCORE)
            {
                if (_eventSystem != null)
                    _eventSystem.StartEvent(FightingEvent.BigChance);
                else
                    StartEvent();
            }
        }

        /// <summary>The big chance is ready (called by the event system).</summary>
        public void StartEvent()
        {
            if (IsActive)
                return;
            IsActive = true;
            _draining = false;
            _readyTime = 0f;
            _attackElapsed = 0f;
            _attackInterval = 0f;
            SetScore(MAX_SCORE);
            if (onReady != null)
                onReady();
        }

        /// <summary>Fires the ready big chance: the score starts to drain.</summary>
        public void ActivateForce()
        {
            if (IsActive)
                _draining = true;
        }

        /// <summary>Each fight step: auto-fire after the wait, then drain (faster without the trigger held).</summary>
        public void Update()
        {
            if (!IsActive)
                return;
            if (!_draining)
            {
                _readyTime += Time.deltaTime;
                if (_readyTime >= AUTO_FIRE_SECONDS)
                    ActivateForce();
                return;
            }

            // The equation gives the share drained per frame at 60 frames a second.
            float perFrame = Mathf.Max(0.05f, InGame_Equation.GetBigChanceDeductionValue(IsActiveSkill, NumberOfBigChance));
            SetScore(_score - perFrame * 60f * Time.deltaTime);
            if (_score <= 0f)
            {
                NumberOfBigChance++;
                End();
            }
        }

        /// <summary>Stops a running big chance at once (fight over or another flow takes over).</summary>
        public void StopEvent()
        {
            if (!IsActive)
            {
                SetScore(0f);
                return;
            }
            End();
        }

        private void End()
        {
            IsActive = false;
            IsActiveSkill = false;
            _draining = false;
            SetScore(0f);
            if (EventEnded != null)
                EventEnded();
        }

        /// <summary>While the big chance drains, true once per attack interval of the rod (faster than normal hits).</summary>
        public bool IsAttackableTime(int rodIndex)
        {
            if (!IsActive || !_draining)
                return false;
            _attackElapsed += Time.deltaTime;
            if (_attackElapsed <= _attackInterval)
                return false;
            _attackElapsed = 0f;
            var inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            float potion = inventoryVm.GetUseSpeedCapsule() ? inventoryVm.GetWearSpeedCapsuleRecord().speedUp : 0f;
            _attackInterval = InGame_Equation.GetBigChanceAttackSpeedValue(true, rodIndex, NumberOfBigChance, potion, inventoryVm.BadgeIndex.Value);
            return true;
        }
    }
}
