/*
 * Runs the fishing fight screen. Construct pulls the shared fish, reel, big-chance, quest and
 * player view models and the event system from SimpleIoc, and hands some of them to the distance
 * and gauge-bar child controllers. Start then wires the reel's big-chance trigger and the
 * command-event end callback. Show resets the view models and reveals the child views before
 * resuming the reel, and Hide pauses it again. Reel input, fish HP changes and command events
 * arrive through public methods, which update the view models, drive the child views, spawn pooled
 * damage text and raise the public Action hooks. Construct must run before Start and Show, because
 * both use the view models it resolves.
 */
using System;
using LORNEREX;
using DG.Tweening;
using GalaSoft.MvvmLight.Ioc;
using UnityEngine;
using UnityEngine.UI;

namespace EVVONEX
{
    public class InGame_FightingViewController : BF_ViewController
    {
        [SerializeField]
        private InGame_PauseViewController _pauseVc;

        [SerializeField]
        private InGame_ResultViewController _resultVc;

        [SerializeField]
        private InGame_SpinComboViewController _spinComboVc;

        [SerializeField]
        private InGame_DistanceViewController _distanceVc;

        [SerializeField]
        private InGame_CommandEventViewController _commandEventVc;

        [SerializeField]
        private InGame_GaugeBarViewController _gaugeBarVc;

        [SerializeField]
        private InGame_ReelViewController _reelVc;

        [SerializeField]
        private InGame_CapsuleBuffViewController _capsuleBuffVc;

        [SerializeField]
        private Button _pauseButton;

        private DOTweenAnimation fightingGroupBigChanceEventScreenEffectAni;

        /// <summary>
        /// The comment view is passed into Construct rather than assigned as a serialized field.
        /// </summary>
        private InGame_CommentViewController _commentVc;

        private InGame_FishViewModel _fishVm;
        private InGame_ReelViewModel _reelVm;
        private InGame_BigChanceViewModel _bigChanceVm;
        private QuestViewModel _questVm;
        private PlayerViewModel _playerVm;

        private FishShoalController _fishShoal;
        private InGame_EventSystem _eventSystem;

        /// <summary>
        /// Hooks for outside listeners. They are raised with CallSafe at the matching points of the
        /// direction and big-chance flows.
        /// </summary>
        public Action onDirectionEvent, onDirectionEventComplete;
        public Action onBigChanceEvent, onBigChanceEventComplete;
        public Action onEnterBigChance, onActiveBigChance, onExitBigChance;

        /// <summary>
        /// The view models are resolved before the two child Construct calls, because the distance
        /// and gauge-bar controllers receive _bigChanceVm and _fishVm here.
        /// </summary>
        public void Construct(InGame_CommentViewController commentVc)
        {
            _bigChanceVm = SimpleIoc.Default.GetInstance<InGame_BigChanceViewModel>();
            _eventSystem = SimpleIoc.Default.GetInstance<InGame_EventSystem>();
            _reelVm = SimpleIoc.Default.GetInstance<InGame_ReelViewModel>();
            _questVm = SimpleIoc.Default.GetInstance<QuestViewModel>();
            _playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();

            _fishShoal = SimpleIoc.Default.GetInstance<FishShoalController>();

            _commentVc = commentVc;

            _fishVm = SimpleIoc.Default.GetInstance<InGame_FishViewModel>();
            _distanceVc.Construct(_bigChanceVm);
            _gaugeBarVc.Construct(this, _fishVm, _bigChanceVm);
        }

        public InGame_DistanceViewController GetDistanceViewController()
        {
            return _distanceVc;
        }

        public InGame_GaugeBarViewController GetGaugeBarViewController()
        {
            return _gaugeBarVc;
        }

        public InGame_PauseViewController GetPauseViewController()
        {
            return _pauseVc;
        }

        public InGame_ReelViewController GetReelViewController()
        {
            return _reelVc;
        }

        public InGame_CommandEventViewController GetCommandEventViewController()
        {
            return _commandEventVc;
        }

        public InGame_BigChanceViewModel GetBigChanceViewModel()
        {
            return _bigChanceVm;
        }

        /// <summary>
        /// Subscribes to the big-chance trigger phases and to the end of command events. The reel
        /// view model is paused at once and stays paused until Show resumes it.
        /// </summary>
        private void Start()
        {
            InGame_BigChanceEventTrigger bigChancetriger = _reelVc.GetBigChanceEventTrigger();
            bigChancetriger.onEnter += OnEnterBigChance;
            bigChancetriger.onBeginActive += OnBeginActiveBigChance;
            bigChancetriger.onActive += OnActiveBigChance;
            bigChancetriger.onExit += OnExitBigChance;

            _pauseButton.onClick.AddListener(() =>
            {
                _pauseVc.Show();
            });

            _commandEventVc.onEndEvent += OnEndCommandEvent;

            _reelVm.Pause();
        }

        /// <summary>
        /// SetBigChanceEffect(false) runs first, so glow and drag from an earlier fight are cleared
        /// before the view models are reinitialised. The gauge starts on the tension bar, and
        /// base.Show runs last, after the reel has resumed.
        /// </summary>
        public override void Show()
        {
            SetBigChanceEffect(false);
            _fishVm.Init();
            _reelVm.Init();
            _bigChanceVm.Init();
            _reelVc.Show();
            _gaugeBarVc.Show();
            _capsuleBuffVc.Show();
            _commandEventVc.Show();
            _commentVc.Show();
            _distanceVc.Show();
            _capsuleBuffVc.Show();

            _gaugeBarVc.SwitchTensionBar();
            _reelVm.Resume();

            base.Show();
        }

        /// <summary>
        /// Only the gauge, reel, capsule-buff and command-event children are hidden here. The
        /// comment and distance views are left as they are.
        /// </summary>
        public override void Hide()
        {
            base.Hide();

            _gaugeBarVc.Hide();
            _reelVc.Hide();
            _capsuleBuffVc.Hide();
            _commandEventVc.Hide();

            _reelVm.Pause();
        }

        /// <summary>
        /// Places pooled damage text over the lure. The lure's world position goes to screen space
        /// through the main camera and then back to world space through the UI canvas camera, so
        /// the text lands over the lure on the UI layer. Zero or negative values only log.
        /// </summary>
        public void CreateDamage(int _value)
        {
            Debug.LogFormat("[Fighting] Damage : " + _value);

            if (_value <= 0)
            {
                return;
            }

            Vector3 screenPos = BF_Singleton_MonoBehaviour<BF_Camera>.Instance.mainCam.WorldToScreenPoint(BF_Singleton_MonoBehaviour<BF_Lure>.Instance.transform.position);

            Transform transform = BF_Singleton<BF_PoolManager>.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.Effect, "DamageText");
            // SetParent with false keeps the local transform values, and the world position is
            // then set explicitly on the next step.
            transform.SetParent(base.transform, false);
            transform.position = BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.uiCanvas.worldCamera.ScreenToWorldPoint(screenPos);
            transform.GetComponent<DamageText>().SetDamage(_value);
        }

        /// <summary>
        /// Same flow as CreateDamage, but it spawns the "BigDamageText" pool entry. It is reached
        /// through SetBigChanceDamage, which passes 0 once the fish HP is no longer positive, so
        /// nothing spawns in that case.
        /// </summary>
        public void CreateBigChanceDamage(int _value)
        {
            Debug.LogFormat("[Fighting] BigDamage : " + _value);

            if (_value <= 0)
            {
                return;
            }

            Vector3 screenPos = BF_Singleton_MonoBehaviour<BF_Camera>.Instance.mainCam.WorldToScreenPoint(BF_Singleton_MonoBehaviour<BF_Lure>.Instance.transform.position);

            Transform transform = BF_Singleton<BF_PoolManager>.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.Effect, "BigDamageText");
            transform.SetParent(base.transform, false);
            transform.position = BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.uiCanvas.worldCamera.ScreenToWorldPoint(screenPos);
            transform.GetComponent<DamageText>().SetDamage(_value);
        }

        /// <summary>
        /// Called when the fish HP changes. At or below 10% normalized HP, a running event manager
        /// is stopped once. The flag is cleared first, so later calls skip it. A checkpoint step of
        /// 0 shows the fish-strength comment. A positive step shows the same comment if an escape
        /// already completed or big chance is active; otherwise it asks the event system for an
        /// escape check with 4 - step (step 1 gives 3, step 3 gives 1). A negative step does
        /// nothing.
        /// </summary>
        public void UpdateFishHp()
        {
            float normalizeHp = _fishVm.GetNormalizeHp();

            if (normalizeHp <= 0.1f)
            {
                if (_eventSystem.IsEventManager)
                {
                    _eventSystem.IsEventManager = false;
                    StopEventManager();
                }
            }

            int checkStep = _fishVm.IsCheckPointStepByHp();

            if (checkStep == 0)
            {
                _commentVc.SetFishStrength(checkStep);
                _commentVc.PlayAnimation(BF_Enum.eIngameCommentType.FishStength);
            }
            else if (checkStep > 0)
            {
                if (_eventSystem.IsEscapeComplete || _bigChanceVm.IsActiveEvent)
                {
                    _commentVc.SetFishStrength(checkStep);
                    _commentVc.PlayAnimation(BF_Enum.eIngameCommentType.FishStength);
                }
                else
                {
                    _eventSystem.CheckEscapeEvent(4 - checkStep);

                    // If the check starts an escape event, any running command animation and event
                    // state are cleared, so the escape is not layered over another event.
                    if (_eventSystem.IsEscapeEvent)
                    {
                        _commentVc.PlayAnimation(BF_Enum.eIngameCommentType.FishEscape);
                        StopEventManager();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the event system's state and stops the command animation. Callers use it both for
        /// low HP and for escape.
        /// </summary>
        private void StopEventManager()
        {
            _eventSystem.ResetEvent();
            _commandEventVc.StopAnimation();
        }


        /// <summary>
        /// Every command type, None included, plays the alarm sound and the command animation. Left
        /// and Right start the reel's direction trigger. Down switches the screen into big chance:
        /// the reel is hidden, its trigger starts, the gauge swaps to the big-chance bar and the
        /// arrow and ball appear. Any value outside the enum throws.
        /// </summary>
        public void PlayCommandEvent(BF_Enum.eFightingCommandType commandType)
        {
            Debug.Log("[Fighting] PlayCommandEvent : " + commandType);
            
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Alarm_2");

            _commandEventVc.PlayAnimation(commandType);

            switch (commandType)
            {
                case BF_Enum.eFightingCommandType.Left:
                    {
                        _reelVc.GetDirectionEventTrigger().StartEvent(commandType);
                        _commentVc.PlayAnimation(BF_Enum.eIngameCommentType.YankingLeft);
                        onDirectionEvent.CallSafe();
                    }
                    break;
                case BF_Enum.eFightingCommandType.Right:
                    {
                        _reelVc.GetDirectionEventTrigger().StartEvent(commandType);
                        _commentVc.PlayAnimation(BF_Enum.eIngameCommentType.YankingRight);
                        onDirectionEvent.CallSafe();
                    }
                    break;
                case BF_Enum.eFightingCommandType.Down:
                    {
                        _reelVc.VisibleReel(false);
                        _reelVc.GetBigChanceEventTrigger().StartEvent();
                        _gaugeBarVc.SwitchBigChanceBar();
                        _reelVc.PlayReelAnimation(InGame_ReelViewController.AnimStyle.Style03);
                        _reelVc.ShowBigChanceArrow(true);
                        _reelVc.ShowBigChanceBall(true);
                        _commentVc.PlayAnimation(BF_Enum.eIngameCommentType.BigChance);
                        onBigChanceEvent.CallSafe();
                        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_BigChance_Use");
                    }
                    break;
                case BF_Enum.eFightingCommandType.None:
                    {
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("commandType", commandType, null);
            }
        }

        /// <summary>
        /// Subscribed in Start and raised by the command-event view when an event ends. Left and
        /// Right count toward the arrow-event quest only on success. Down restores the reel and
        /// stops the big-chance sound. After any known type, the event system's fighting flag and
        /// group are cleared. An unknown type throws before that step, leaving the flag set.
        /// </summary>
        private void OnEndCommandEvent(BF_Enum.eFightingCommandType commandType, bool success)
        {
            Debug.Log("[Fighting] OnEndCommandEvent : " + commandType + ", " + success);

            switch (commandType)
            {
                case BF_Enum.eFightingCommandType.Left:
                case BF_Enum.eFightingCommandType.Right:
                    {
                        _gaugeBarVc.PlayPunchAnimation(InGame_GaugeBarViewController.PunchStyle.Style1);
                        _reelVc.GetDirectionEventTrigger().EndEvent();
                        onDirectionEventComplete.CallSafe();

                        if (success)
                        {
                            _questVm.AddScenarioMissionFuncCount(BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncArrowEvent);
                        }
                    }
                    break;
                case BF_Enum.eFightingCommandType.Down:
                    {
                        _reelVc.VisibleReel(true);
                        _reelVc.ShowBigChanceArrow(false);
                        _reelVc.ShowBigChanceBall(false);
                        _reelVc.GetBigChanceEventTrigger().EndEvent();
                        onBigChanceEventComplete.CallSafe();
                        BF_Singleton<BF_Sound>.Instance.StopEffect("FX_BigChance_Use");
                    }
                    break;
                case BF_Enum.eFightingCommandType.None:
                    {
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("commandType", commandType, null);
            }

            _eventSystem.IsEventFighting = false;
            _eventSystem.EventGroup = BF_Enum.eFightingEventGroup.None;
        }

        /// <summary>
        /// Reel input is ignored while a big-chance event is active. Before a full turn, the reel
        /// view's rotation is truncated to int and added. Each full turn vibrates and increments
        /// ReelRotateCount. Counts 5, 8, 9, 11, 12 and 13 award 5, 10, 15, 20, 25 and 25 big-chance
        /// score, play the combo animation and bump a quest counter. Counts such as 6, 7 or 10 only
        /// vibrate.
        /// </summary>
        public void ReelIn(float power)
        {
            if (_bigChanceVm.IsActiveEvent)
            {
                return;
            }

            if (!_reelVm.IsTurnOverReel())
            {
                _reelVm.TurnReel((int)_reelVc.ReelIn(power));
            }
            else
            {
                BF_Vibration.Vibrate(50);

                _reelVm.IncreaseReelCount();
                if (_reelVm.ReelRotateCount == 5)
                {
                    SetBigChanceScore(5);
                    _spinComboVc.PlayAnimation(_reelVm.ReelRotateCount);
                    _questVm.AddScenarioMissionFuncCount(BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncReel5);
                }
                else if (_reelVm.ReelRotateCount == 8)
                {
                    SetBigChanceScore(10);
                    _spinComboVc.PlayAnimation(_reelVm.ReelRotateCount);
                    _questVm.AddScenarioMissionFuncCount(BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncReel8);
                }
                else if (_reelVm.ReelRotateCount == 9)
                {
                    SetBigChanceScore(15);
                    _spinComboVc.PlayAnimation(_reelVm.ReelRotateCount);
                    _questVm.AddScenarioMissionFuncCount(BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncReel9);
                }
                else if (_reelVm.ReelRotateCount == 11)
                {
                    SetBigChanceScore(20);
                    _spinComboVc.PlayAnimation(_reelVm.ReelRotateCount);
                    _questVm.AddScenarioMissionFuncCount(BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncReel11);
                }
                else if (_reelVm.ReelRotateCount == 12)
                {
                    SetBigChanceScore(25);
                    _spinComboVc.PlayAnimation(_reelVm.ReelRotateCount);
                    _questVm.AddScenarioMissionFuncCount(BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncReel12);
                }
                else if (_reelVm.ReelRotateCount == 13)
                {
                    SetBigChanceScore(25);
                    _spinComboVc.PlayAnimation(_reelVm.ReelRotateCount);
                    _questVm.AddScenarioMissionFuncCount(BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncReel13);
                    // At 13 the reel view model is reinitialised, so the next full turn starts the
                    // combo count again.
                    _reelVm.Init();
                }
            }
        }

        /// <summary>
        /// Reeling out reinitialises the reel view model, so any combo in progress is lost.
        /// </summary>
        public void ReelOut(float power)
        {
            _reelVm.Init();
            _reelVc.ReelOut(power);
        }

        /// <summary>
        /// While a command event is running, neither the reel effect nor the tension gauge receive
        /// the input. Otherwise the button state toggles the reel effect and is forwarded to the
        /// tension gauge.
        /// </summary>
        public void TensionVibe(bool button)
        {
            if (_eventSystem.EventCommand)
            {
                return;
            }

            if (button)
            {
                _reelVc.PlayReelEffect();
            }
            else
            {
                _reelVc.StopReelEffect();
            }

            _gaugeBarVc.GetTensionGaugeBarViewCotnroller().TensionVibe(button);
        }

        /// <summary>
        /// Raised when the big-chance trigger is entered. It turns the big-chance effects off until
        /// the active phase begins.
        /// </summary>
        private void OnEnterBigChance()
        {
            Debug.LogFormat("[Fighting] OnEnterBigChance");
            onEnterBigChance.CallSafe();
            SetBigChanceEffect(false);
        }

        /// <summary>
        /// Raised on leaving the trigger. It clears the skill flag and the reel's down trigger that
        /// OnActiveBigChance set.
        /// </summary>
        private void OnExitBigChance()
        {
            Debug.LogFormat("[Fighting] OnExitBigChance");
            onExitBigChance.CallSafe();
            _bigChanceVm.IsActiveSkill = false;
            _reelVc.GetReelEventTrigger().SetDownTrigger(false);
        }

        /// <summary>
        /// Start of the active phase: sets the skill flag, switches player and camera animations
        /// and turns the big-chance effects on.
        /// </summary>
        private void OnBeginActiveBigChance()
        {
            Debug.LogFormat("[Fighting] OnBeginActiveBigChance");
            onActiveBigChance.CallSafe();
            _bigChanceVm.IsActiveSkill = true;
            BF_Singleton_MonoBehaviour<BF_Player>.Instance.ChangeAnimation(BF_Enum.ePlayerAniType.SYSAFEN_Pc01_Fig_C_event_1);
            BF_Singleton_MonoBehaviour<BF_Camera>.Instance.ChangeAnimation(BF_Enum.eCameraAniType.Camera_Fighting_bigchance);
            SetBigChanceEffect(true);
        }

        /// <summary>
        /// Deals damage only when the trigger reports active and the big-chance view model allows
        /// an attack at this moment for the rod in use. The damage comes from InGame_Equation with
        /// player level, rod, fish, big-chance count, event group and damage correction.
        /// </summary>
        private void OnActiveBigChance(bool active)
        {
            if (!active || !_bigChanceVm.IsAttackableTime(_playerVm.GetUseRod()))
            {
                return;
            }

            int bigChanceDamageValue = InGame_Equation.GetBigChanceDamageValue(_bigChanceVm.IsActiveEvent,
                BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel(),
                _playerVm.GetUseRod(),
                _fishVm.FishId,
                _fishVm.Level,
                _bigChanceVm.GetBigChanceTimes(),
                _eventSystem.EventGroup,
                0.05f,
                _playerVm.GetDamageCorrection());

            SetBigChanceDamage(bigChanceDamageValue);
            // Marks the reel's down trigger after the hit. OnExitBigChance clears it again.
            _reelVc.GetReelEventTrigger().SetDownTrigger(true);
        }

        /// <summary>
        /// The rate is multiplied by Time.deltaTime, so the drain per second does not depend on
        /// frame rate. It is negated, so holding or releasing the button lowers the big-chance
        /// gauge. Holding uses the stronger punch style.
        /// </summary>
        public void BigChanceValue(bool button)
        {
            var value = _bigChanceVm.GetBigChanceValue(button, _fishVm.Level) * Time.deltaTime;
            var punchStyle = button == true ? InGame_GaugeBarViewController.PunchStyle.Style2 : InGame_GaugeBarViewController.PunchStyle.Style1;

            _gaugeBarVc.PlayPunchAnimation(punchStyle);
            UpdateBigChanceValue(-value);
        }

        /// <summary>
        /// Both the per-frame drain and score gains go through here. Once the gauge reports the
        /// end, the big-chance UI is taken down, the tension bar returns and the view model resets.
        /// </summary>
        private void UpdateBigChanceValue(float percent)
        {
            _gaugeBarVc.SetBigChanceValue(percent);

            if (_gaugeBarVc.IsEndBigChance())
            {
                _reelVc.ShowBigChanceArrow(false);
                _reelVc.CompleteReelAnimation();
                _gaugeBarVc.StopPunchAnimation();
                _gaugeBarVc.SwitchTensionBar();
                _commandEventVc.StopAnimation(true);
                _bigChanceVm.Reset();
            }
        }

        /// <summary>
        /// The command-event glow is always set to the opposite of the gauge glow and arrow.
        /// </summary>
        public void SetBigChanceEffect(bool _enable)
        {
            _gaugeBarVc.ShowBigChancebarGlow(_enable);
            _commandEventVc.ShowBigChanceGlow(!_enable);
            _reelVc.ShowBigChanceArrow(_enable);

            _bigChanceVm.SetDrag(_enable);
        }

        /// <summary>
        /// Score is added only while the big-chance view model is charging, then the gauge is
        /// updated with the resulting percent. Callers are the ReelIn combo milestones and the
        /// tension gauge's break and bonus points.
        /// </summary>
        public void SetBigChanceScore(int score)
        {
            if (_bigChanceVm.IsCharing())
            {
            	_bigChanceVm.IncreaseScore(score);
            	
                UpdateBigChanceValue(_bigChanceVm.GetScorePercent());
            }
        }

        private void SetBigChanceDamage(int damage)
        {
            // HP is checked after SetDamage, so the test sees this hit's result.
            _fishVm.SetDamage(damage);
            damage = _fishVm.Hp > 0 ? damage : 0;  // 피가 0보다 작으면 음수로 데미지가 들어가는 문제가 있음. 넘치는 숫자는 버리는게 더 타이트 할 것 같음.
            CreateBigChanceDamage(damage);
        }

        /// <summary>
        /// Feeds the player animator with the x gap between player and fish shoal, clamped to -1..1
        /// (a gap of 2.3 gives 1), and motion -1 while the button is held, +1 otherwise. It is
        /// skipped during an active big-chance event.
        /// </summary>
        private void PlayerAnimation(bool buttonDown)
        {
            if (_bigChanceVm.IsActiveEvent)
            {
                return;
            }
			
            Vector3 localPosition = BF_Singleton_MonoBehaviour<BF_Player>.Instance.gameObject.transform.localPosition;
            Vector3 fishLocalPosition = _fishShoal.GetLocalPosition();

            float progress = Mathf.Clamp(localPosition.x - fishLocalPosition.x, -1f, 1f);
            int motion = buttonDown ? -1 : 1;
            BF_Singleton_MonoBehaviour<BF_Player>.Instance.SetFightingAniParameter(progress, motion);
            BF_Singleton_MonoBehaviour<BF_Camera>.Instance.ChangeAnimation(BF_Enum.eCameraAniType.Camera_Fighting_base);
        }
    }
}
