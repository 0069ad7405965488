/*
 * Runs the fight screen and its per-input game loop. Construct resolves view models and
 * controllers from BF_App.Ioc and InGameSceneController.Ioc and must run before Start, which
 * already uses _eventSystem and _reelVm. Show binds the callbacks and shows the child views; Hide
 * ends any big chance, unbinds and hides them. Each reel-in or reel-out from the reel trigger runs
 * StepFighting, which updates events, checks fish HP for an escape, moves the shoal, and reels in
 * and attacks on a press or reels out on a release. Big-chance score builds from reel-turn
 * milestones, attacks and arrow successes; once ready, the big-chance trigger's callbacks deal its
 * damage and hold the reel.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using DG.Tweening;

using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace SYSAFEN
{
    public class FightingViewController : ViewController
    {
        [SerializeField]
        private InGame_PauseViewController                _pauseVc        = null;
        [SerializeField]
        private InGame_SpinComboViewController            _spinComboVc    = null;
        [SerializeField]
        private InGame_DistanceViewController             _distanceVc     = null;
        [SerializeField]
        private InGame_GaugeBarViewController             _gaugeBarVc     = null;
        [SerializeField]
        private InGame_ReelViewController                 _reelVc         = null;
        [SerializeField]
        private InGame_CapsuleBuffViewController          _capsuleBuffVc  = null;
        [SerializeField]
        private FishStatusViewController                  _fishStatusVc   = null;
        [SerializeField]
        private ArrowEventViewController                  _arrowEventVc   = null;
        [SerializeField]
        private BigChanceEventViewController              _bigChanceEventVc = null;
        [SerializeField]
        private FishMarkViewController                    _fishMarkVc = null;

        [SerializeField]
        private Button                                    _pauseButton = null;

        [SerializeField]
        private GameObject                                _hookGroup = null;

        private DG.Tweening.DOTweenAnimation fightingGroupBigChanceEventScreenEffectAni;

        /// <summary>
        /// Filled by Construct: _commentVc comes from the caller and the rest from the two Ioc
        /// containers, so nothing below works before Construct.
        /// </summary>
        private InGame_CommentViewController              _commentVc = null;
        private FishViewModel                             _fishVm = null;
        private ReelViewModel                             _reelVm = null;
        private QuestViewModel                            _questVm = null;
        private InventoryViewModel                        _inventoryVm = null;
        private FightingViewModel                         _fightingVm = null;
        private FishShoalController                       _fishShoal = null;
        private InGame_EventSystem                        _eventSystem = null;

        private RodViewController                         _rodVc = null;
        private BF_Player                                 _playerVc = null;

        public InGame_GaugeBarViewController              GaugeBarVc { get { return _gaugeBarVc; } } 

        /// <summary>
        /// Holds the subscriptions made in BindEvent; UnbindEvent disposes them.
        /// </summary>
        private List<IDisposable>                         _disposables = new List<IDisposable>();

        /// <summary>
        /// Public hooks for outside listeners, each raised through CallSafe at the matching step
        /// below and all cleared by ResetGame.
        /// </summary>
        public Action                                     onArrowEvent;

        public Action                                     onArrowEventComplete;

        public Action                                     onBigChanceEvent;

        public Action                                     onBigChanceEventComplete;
        
        public Action                                     onEnterBigChance;

        public Action                                     onActiveBigChance;

        public Action                                     onExitBigChance;

        /// <summary>
        /// Lets the FirstTouch animation play only on the first press after Show or ResetGame.
        /// </summary>
        private bool                                      _isFirstFightingClick;
        
        /// <summary>
        /// Attack timer for AttackToFish: the elapsed time grows while the button is held and an
        /// attack fires once it exceeds _attackTime, which each attack then recomputes.
        /// </summary>
        private float                                     _attackTime;
        /// <summary>
        /// ReelOut sets this back to 0, so letting go restarts the wait for the next attack.
        /// </summary>
        private float                                     _attackElapsedTime;

        /// <summary>
        /// Keyed by reel turn count; each value holds the big-chance score bonus and the quest
        /// condition for that milestone, filled in Start.
        /// </summary>
        private Dictionary<int, UniRx.Tuple<int, QuestConditionType>> _reelRotateDataDic;

        /// <summary>
        /// Set when a big chance becomes ready and cleared by the first attackable
        /// OnActiveBigChance, so its quest progress counts once per big chance.
        /// </summary>
        private bool                                      _isBigChnaceQuestCondition = false;

        /// <summary>
        /// Also runs Construct on the distance and gauge bar views; this must happen before Start
        /// and Show, which use every field set here.
        /// </summary>
        public void Construct(InGame_CommentViewController commentVc)
        {
            _reelVm = BF_App.Ioc.GetInstance<ReelViewModel>();
            _questVm = BF_App.Ioc.GetInstance<QuestViewModel>();
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _fightingVm = BF_App.Ioc.GetInstance<FightingViewModel>();
            _fishShoal = InGameSceneController.Ioc.GetInstance<FishShoalController>();
            _commentVc = commentVc;
            _fishVm = BF_App.Ioc.GetInstance<FishViewModel>();
            _distanceVc.Construct();
            _gaugeBarVc.Construct();
            _eventSystem = InGameSceneController.Ioc.GetInstance<InGame_EventSystem>();
            _playerVc = BF_Player.Instance;
            _rodVc = InGameSceneController.Ioc.GetInstance<RodViewController>();
        }

        public InGame_DistanceViewController GetDistanceViewController()
        {
            return _distanceVc;
        }

        public InGame_PauseViewController GetPauseViewController()
        {
            return _pauseVc;
        }

        private void Start()
        {
            // Example: when ReelIn sees ReelRotateCount reach 8, big-chance score rises by 10 and
            // FuncReel8 quest progress is added; counts missing here, such as 6, give nothing.
            _reelRotateDataDic = new Dictionary<int, UniRx.Tuple<int, QuestConditionType>>
            {
                { 5, new UniRx.Tuple<int, QuestConditionType>(5, QuestConditionType.FuncReel5) },
                { 8, new UniRx.Tuple<int, QuestConditionType>(10, QuestConditionType.FuncReel8) },
                { 9, new UniRx.Tuple<int, QuestConditionType>(15, QuestConditionType.FuncReel9) },
                { 11, new UniRx.Tuple<int, QuestConditionType>(20, QuestConditionType.FuncReel11) },
                { 12, new UniRx.Tuple<int, QuestConditionType>(25, QuestConditionType.FuncReel12) },
                { 13, new UniRx.Tuple<int, QuestConditionType>(25, QuestConditionType.FuncReel13) },
            };

            _pauseButton.onClick.AddListener(() =>
            {
                _pauseVc.Show();
            });

            _eventSystem.SetGaugeAnimation(_gaugeBarVc.PlayPunchAnimation);

            // The reel stays paused until Show resumes it.
            _reelVm.Pause();
        }

        private void BindEvent()
        {
            var eventTrigger = _bigChanceEventVc.GetEventTrigger();

            // These use += on the trigger's events while the reel hooks below are plain
            // assignments, so BindEvent must be paired with UnbindEvent or a second Show would run
            // each big-chance handler twice.
            eventTrigger.onEnter += OnEnterBigChance;
            eventTrigger.onBeginActive += OnBeginActiveBigChance;
            eventTrigger.onActive += OnActiveBigChance;
            eventTrigger.onExit += OnExitBigChance;

            // Each StepFighting call comes from these hooks, with true for reel-in and false for
            // reel-out.
            _reelVc.GetReelEventTrigger().onReelIn = () => { StepFighting(true); };
            _reelVc.GetReelEventTrigger().onReelOut = () => { StepFighting(false); };

            _reelVc.GetArrowEventTrigger().onSuccessEvent = () =>
            {
                // Success Arrow Event
                _eventSystem.ScoreVm.EndArrowEvent(true);
            };

            _eventSystem.SetGaugeAnimation(_gaugeBarVc.PlayPunchAnimation);
            // The arrow direction follows the fish: Vector3.left gives Left and any other
            // direction gives Right.
            _eventSystem.ScoreVm.ArrowEventActive = () => PlayArrowEvent(_fishVm.MoveDirection == Vector3.left ? ArrowEventType.Left : ArrowEventType.Right);
            _eventSystem.ScoreVm.ArrowEventResult = HandleArrowEventResult;
            _eventSystem.ScoreVm.ArrowEventEnd = HandleArrowEventEnd;
            _eventSystem.BigChanceEventVm.onReady += OnReadyBigChanceEvent;
            _eventSystem.BigChanceEventVm.EventEnded += OnEndBigChanceEvent;
            _eventSystem.EscapeEventSystem.EscapeEventActive = OnActiveEscape;

            // The big-chance gauge follows NormalizeScore; the subscription is kept so UnbindEvent
            // can dispose it.
            _disposables.Add(_eventSystem.BigChanceEventVm.NormalizeScore.Subscribe(_gaugeBarVc.SetBigChanceValue));
        }

        private void UnbindEvent()
        {
            var eventTrigger = _bigChanceEventVc.GetEventTrigger();

            eventTrigger.onEnter -= OnEnterBigChance;
            eventTrigger.onBeginActive -= OnBeginActiveBigChance;
            eventTrigger.onActive -= OnActiveBigChance;
            eventTrigger.onExit -= OnExitBigChance;

            _reelVc.GetReelEventTrigger().onReelIn = null;
            _reelVc.GetReelEventTrigger().onReelOut = null;
            _reelVc.GetArrowEventTrigger().onSuccessEvent = null;
            _eventSystem.ScoreVm.ArrowEventActive = null;
            _eventSystem.ScoreVm.ArrowEventResult = null;
            _eventSystem.ScoreVm.ArrowEventEnd = null;
            _eventSystem.BigChanceEventVm.onReady -= OnReadyBigChanceEvent;
            _eventSystem.BigChanceEventVm.EventEnded -= OnEndBigChanceEvent;

            _disposables.ForEach(x => { x.Dispose(); });
        }

        //인게임 초기 진입
        public override void Show()
        {
            // Callbacks are bound before StartFighting and _eventSystem.Init run, so anything
            // those calls raise already reaches the handlers here.
            BindEvent();
            _fightingVm.StartFighting();
            _reelVc.Show();
            _gaugeBarVc.Show();
            _capsuleBuffVc.Show();
            _commentVc.Show();
            _distanceVc.Show();
            _capsuleBuffVc.Show();
            _bigChanceEventVc.Hide();
            _arrowEventVc.Hide();
            _fishMarkVc.Show();

            _eventSystem.Init();

            // The fight opens on the tension bar; OnReadyBigChanceEvent switches to the big-chance
            // bar and OnEndBigChanceEvent switches back.
            _gaugeBarVc.SwitchTensionBar();
            _reelVm.Resume();

            _isFirstFightingClick = false;

            base.Show();

            PlayHookDirection();

            BF_Sound.Instance.PlayBgm();

            // The status view follows the transform of the shoal's biting fish.
            _fishStatusVc.SetTarget(_fishShoal.GetBiteFish().transform);
            _fishStatusVc.Show();
        }

        public override void Hide()
        {
            // A fight that ends during the big chance ends its trigger too, while still bound, so
            // its exit lets go of the reel and the next fight does not replay it.
            _bigChanceEventVc.GetEventTrigger().EndEvent();
            UnbindEvent();
            base.Hide();

            _gaugeBarVc.Hide();
            _reelVc.Hide();
            _capsuleBuffVc.Hide();
            _arrowEventVc.Hide();
            // The reel is paused again, as in Start, until the next Show resumes it.
            _reelVm.Pause();
            _fishStatusVc.Hide();

            // The big-chance sound started in OnBeginActiveBigChance is stopped here as well, in
            // case the fight ends while it still plays.
            BF_Sound.Instance.StopEffect("FX_BigChance_Use");
        }

        /// <summary>
        /// Clears the first-press flag, the attack timer and every public hook; it does not unbind
        /// events, so listeners must register again after it.
        /// </summary>
        public void ResetGame()
        {
            _isFirstFightingClick = false;
            _attackElapsedTime = 0;
            _attackTime = 0;

            onArrowEvent = null;
            onArrowEventComplete = null;
            onBigChanceEvent = null;
            onBigChanceEventComplete = null;
            onEnterBigChance = null;
            onActiveBigChance = null;
            onExitBigChance = null;
        }

        private void PlayHookDirection()
        {
            // Places the hook just past the right edge, half the canvas width plus half its own
            // width away, then slides it to 0 in 0.2 s and, after 0.5 s, to the mirrored spot past
            // the left edge in 0.2 s; with a 1080-wide canvas and a 400-wide hook, distanceX is
            // (1080 + 400) * 0.5 = 740.
            var rectTransform = _hookGroup.transform as RectTransform;
            var size = rectTransform.GetCanvasSize();
            var pos = rectTransform.anchoredPosition;

            var distanceX = (size.x + rectTransform.sizeDelta.x) * 0.5f;

            pos.x = distanceX;
            rectTransform.anchoredPosition = pos;

            Sequence sequence = DOTween.Sequence();
            sequence.Append(_hookGroup.transform.DOLocalMoveX(0, 0.2f));
            sequence.Append(_hookGroup.transform.DOLocalMoveX(-distanceX, 0.2f)
                                                .SetDelay(0.5f));
            sequence.Play();
            BF_Sound.Instance.PlayEffect("Voice_Hook");
        }

        public void PlayArrowEvent(ArrowEventType commandType)
        {
            Debug.Log("[Fighting] PlayCommandEvent : " + commandType);

            // The alarm plays before the switch, so an unknown type still sounds it before
            // ArgumentOutOfRangeException is thrown; Left and Right take the same steps, passing
            // the type on to the arrow view and the reel's arrow trigger.
            BF_Sound.Instance.PlayEffect("FX_Alarm_2");

            switch (commandType)
            {
                case ArrowEventType.Left:
                    _arrowEventVc.PlayAnimation(commandType);
                    _reelVc.GetArrowEventTrigger().StartEvent(commandType);
                    onArrowEvent.CallSafe();
                    break;
                case ArrowEventType.Right:
                    _arrowEventVc.PlayAnimation(commandType);
                    _reelVc.GetArrowEventTrigger().StartEvent(commandType);
                    onArrowEvent.CallSafe();
                    break;
                default:
                {
                    throw new ArgumentOutOfRangeException("commandType", commandType, null);
                }
            }
        }

        /// <summary>
        /// On success the fish jumps, big-chance score rises and FuncArrowEvent quest progress is
        /// added; success or not, the gauge punches, the arrow view hides and onArrowEventComplete
        /// is raised.
        /// </summary>
        private void HandleArrowEventResult(bool success)
        {
            if (success == true)
            {
                SuccessArrowEvent();
                _questVm.AddProgressByFunction(BB_GlobalData.curMapId, QuestConditionType.FuncArrowEvent);
            }
            _gaugeBarVc.PlayPunchAnimation(InGame_GaugeBarViewController.PunchStyle.Style1);
            _arrowEventVc.Hide();
            onArrowEventComplete.CallSafe();
        }
        
        private void HandleArrowEventEnd()
        {
            _reelVc.GetArrowEventTrigger().EndEvent();
        }

        // 플레이어가 물고기 당기기
        private void ReelIn(float power)
        {
            // Reeling in does nothing during an active big chance, so no reel turns or milestone
            // bonuses accrue then.
            if (_eventSystem.BigChanceEventVm.IsActive)
            {
                return;
            }

            var rotateValue = _reelVc.ReelIn(power);
            // A false result from TurnReel skips the vibration and the milestone check.
            var isRotate = _reelVm.TurnReel(rotateValue);
            if (isRotate == false)
            {
                return;
            }
            BF_Vibration.Vibrate(1);
            if (_reelRotateDataDic.ContainsKey(_reelVm.ReelRotateCount) == true)
            {
                // Milestone hit: its bonus goes to the big-chance score, the spin combo animates
                // with the count and the paired quest condition advances.
                var bonusTuple = _reelRotateDataDic[_reelVm.ReelRotateCount];
                var bonusValue = bonusTuple.Item1;
                var conditionType = bonusTuple.Item2;
                
                _eventSystem.BigChanceEventVm.IncreaseScore(bonusValue);
                _spinComboVc.PlayAnimation(_reelVm.ReelRotateCount);
                _questVm.AddProgressByFunction(BB_GlobalData.curMapId, conditionType);
            }
        }

        // 플레이어 손을 때기
        private void ReelOut(float power)
        {
            // Letting go restarts the attack wait and calls _reelVm.Init before the reel view
            // plays its reel-out with the given power.
            _attackElapsedTime = 0f;
            _reelVm.Init();
            _reelVc.ReelOut(power);
        }

        private void TensionVibe(bool button)
        {
            // While ScoreVm holds the tension, neither the reel effect nor the gauge's tension
            // value changes.
            if ( _eventSystem.ScoreVm.IsTensionHold == true)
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

            _gaugeBarVc.SetTensionValue(button);
        }

        private void OnEnterBigChance()
        {
            Debug.LogFormat("[EventSystem] OnEnterBigChance");

            // The big-chance force and skill flag are set before onEnterBigChance, so listeners
            // already see them.
            _eventSystem.BigChanceEventVm.ActivateForce();
            _eventSystem.BigChanceEventVm.IsActiveSkill = true;

            onEnterBigChance.CallSafe();
        }

        private void OnExitBigChance()
        {
            Debug.LogFormat("[EventSystem] OnExitBigChance");
            
            // onExitBigChance is raised before the skill flag clears; the down trigger set in
            // OnActiveBigChance is released here and the big-chance sound and distance tween stop.
            onExitBigChance.CallSafe();

            _eventSystem.BigChanceEventVm.IsActiveSkill = false;

            _reelVc.GetReelEventTrigger().SetDownTrigger(false);
            BF_Sound.Instance.StopEffect("FX_BigChance_Use");
            _fishStatusVc.StopDistanceTween();
        }

        private void OnBeginActiveBigChance()
        {
            Debug.LogFormat("[EventSystem] OnBeginActiveBigChance");

            // Starts the player and camera big-chance animations and the FX_BigChance_Use sound,
            // which OnExitBigChance, OnEndBigChanceEvent and Hide stop.
            onActiveBigChance.CallSafe();

            _playerVc.PlayAnimation(PlayerAnim.BigChanceEvent);
            BF_Camera.Instance.ChangeAnimation(CameraAnimationState.BigChanceEvent, true);

            BF_Sound.Instance.PlayEffect("FX_BigChance_Use");
            _fishStatusVc.PlayDistanceTween(false);
        }

        private void OnActiveBigChance(bool active)
        {
            // Nothing happens on an inactive call or while IsAttackableTime is false for the rod
            // in use.
            if (active == false || !_eventSystem.BigChanceEventVm.IsAttackableTime(_inventoryVm.GetUseRod()))
            {
                return;
            }
            
            //차스 게임이 종료되면 퀘스트 조건 체크 
            if (_isBigChnaceQuestCondition)
            {
                Log.Verbose(LogCategory.Test, "빅찬스를 퀘스트 조건에 검사");
                _isBigChnaceQuestCondition = false;
                _questVm.AddProgressByFunction(BB_GlobalData.curMapId, QuestConditionType.FuncBigChance);
            }
            
            // Big-chance damage depends on fish level, the number of big chances, the attack
            // capsule value and extra damage, and shows as the big damage text.
            var damageValue = InGame_Equation.GetBigChanceDamageValue(_fishVm.Level,
                                                                      _eventSystem.BigChanceEventVm.NumberOfBigChance,
                                                                      _inventoryVm.GetAttackByCapsule(),
                                                                      _inventoryVm.GetExtraDamage());
            SetDamage(damageValue, true);

            // The reel's down trigger stays set until OnExitBigChance clears it.
            _reelVc.GetReelEventTrigger().SetDownTrigger(true);
            _fishVm.SetSpeed(4f, 0.5f);
        }

        private void OnReadyBigChanceEvent()
        {
            // Readies the big chance: the trigger starts, its view shows, the gauge switches to
            // the big-chance bar, the reel hides, the fish shakes and the quest flag is armed for
            // OnActiveBigChance.
            _bigChanceEventVc.GetEventTrigger().StartEvent();
            _bigChanceEventVc.Show();
            _gaugeBarVc.SwitchBigChanceBar();

            _reelVc.VisibleReel(false);
            _reelVc.PlayReelAnimation(InGame_ReelViewController.AnimStyle.Style03);
            _reelVc.CompleteReelAnimation();

            _fishVm.SetShakePattern();

            _isBigChnaceQuestCondition = true;
            onBigChanceEvent.CallSafe();
        }

        /// <summary>
        /// Undoes OnReadyBigChanceEvent: reel shown, tension bar back, view hidden, trigger ended
        /// and sound stopped, then onBigChanceEventComplete is raised.
        /// </summary>
        private void OnEndBigChanceEvent()
        {
            _reelVc.VisibleReel(true);
            _reelVc.CompleteReelAnimation();

            _gaugeBarVc.StopPunchAnimation();
            _gaugeBarVc.SwitchTensionBar();
            _bigChanceEventVc.Hide();
            _bigChanceEventVc.GetEventTrigger().EndEvent();
            BF_Sound.Instance.StopEffect("FX_BigChance_Use");
            
            onBigChanceEventComplete.CallSafe();
        }

        private void OnActiveEscape()
        {
            _fishVm.SetShakePattern();
        }

        //인게임 주 로직
        private void StepFighting(bool buttonDown)
        {
            // Per-input step: the camera and event system update first, then the HP checkpoint may
            // start an escape and the shoal moves sideways.
            BF_Camera.Instance.SetCamLookAt(_eventSystem.IsActiveBigChance, _fishShoal.GetPosition(), _fishVm.MoveSpeed);

            _eventSystem.Update();

            // 물고기 HP 체크 
            CheckFishHp();

            //물고기 옆 이동 처리 
            var isPatternEnd = _fishShoal.SetSideMove(_fishVm.MoveDirection, _fishVm.MoveSpeed, Time.deltaTime);
            //화살표 이벤트 발생중에는 방향 전환하지않음 
            if (isPatternEnd == true && _eventSystem.IsActiveArrowEvent == false)
            {
                _fishVm.SetOppositeDirection();
            }
            //O/X 도망 패턴, 일때 마릿수에 따른 이동 
            _fishVm.CheckMoveSideState();
            
            if (buttonDown == true)
            {
                if (_isFirstFightingClick == false)
                {
                    _isFirstFightingClick = true;
                    _playerVc.PlayAnimation(PlayerAnim.FirstTouch);
                }
                
                // Pressing during an escape or an active big chance adds a vibration on top of any
                // from ReelIn.
                if (_eventSystem.IsActiveEscapeEvent || _eventSystem.BigChanceEventVm.IsActive)
                {
                    BF_Vibration.Vibrate();
                }

                // A press reels in with power 16.5 and then tries an attack; a release reels out
                // with power 22.
                ReelIn(16.5f);
                AttackToFish();
            }
            else
            {
                BF_Camera.Instance.ChangeAnimation(CameraAnimationState.Fighting, true);
                ReelOut(22f);
            }

            // Tension, player pose and distance input then update for both press and release.
            TensionVibe(buttonDown);

            PlayerAnimation();

            _distanceVc.ProcessInput(buttonDown);
        }

        private void AttackToFish()
        {
            // Example: with _attackTime 0.5 and 0.1 s frames, elapsed climbs from 0 to roughly 0.6
            // over six calls and the seventh attacks; starting from 0 and 0, the very first held
            // call only adds time.
            if (_attackElapsedTime <= _attackTime)
            {
                _attackElapsedTime += Time.deltaTime;
                return;
            }

            _attackElapsedTime = 0;
            
            // The next wait comes from GetAttackSpeedValue with the rod, big-chance count, badge
            // and the worn speed capsule's speedUp, which counts only while that capsule is in
            // use; the attack capsule's attackUp is handled the same way for damage.
            var speedCapsuleSpeedUp = _inventoryVm.GetUseSpeedCapsule() ? _inventoryVm.GetWearSpeedCapsuleRecord().speedUp : 0;
            //물고기 공격 속도 계산에 캡슐 바덴시 체크
            _attackTime = InGame_Equation.GetAttackSpeedValue(_inventoryVm.GetUseRod(), _eventSystem.BigChanceEventVm.NumberOfBigChance, speedCapsuleSpeedUp, _inventoryVm.BadgeIndex.Value);
            var attackCapsuleSpeedUp = _inventoryVm.GetUseAttackCapsule() ? _inventoryVm.GetWearAttackCapsuleRecord().attackUp : 0;
            var damageValue = InGame_Equation.GetDamageValue(_eventSystem.BigChanceEventVm.NumberOfBigChance,
                                                             attackCapsuleSpeedUp,
                                                             _inventoryVm.GetExtraDamage());
            SetDamage(damageValue, false);

            // A score event is checked only when no event is running, and each attack outside a
            // big chance adds 2 to its score, so ten such attacks add 20.
            if (_eventSystem.IsActiveAnyEvent == false)
            {
                _eventSystem.CheckScoreEvent(1);
            }

            if (_eventSystem.IsActiveBigChance == false)
            {
                _eventSystem.BigChanceEventVm.IncreaseScore(2);
            }
        }

        private void CheckFishHp()
        {
            // A result of -1 ends the check; any other rate is passed with the inventory's extra
            // escape rate to CheckConditionEscapeEvent, and a true answer starts the Escape event.
            var hpRate = _fishVm.IsCheckPointStepByHp();
            if (hpRate == -1)
            {
                return;
            }
            var escapeFishExtraRate = _inventoryVm.GetEscapeFishExtraRate();
            if (_eventSystem.CheckConditionEscapeEvent(hpRate, escapeFishExtraRate) == true)
            {
                _eventSystem.StartEvent(FightingEvent.Escape);
            }
        }

        private void SuccessArrowEvent()
        {
            _fishShoal.Jump();

            _playerVc.PlayAnimation(_arrowEventVc.EventType == ArrowEventType.Left ? PlayerAnim.ArrowEventLeft : PlayerAnim.ArrowEventRight);
            BF_Camera.Instance.ChangeAnimation(_arrowEventVc.EventType == ArrowEventType.Left
                                                   ? CameraAnimationState.ArrowEventLeft
                                                   : CameraAnimationState.ArrowEventRight, false);
            BF_Vibration.Vibrate();

            var bigChanceExtraScore = _eventSystem.ScoreVm.GetBigChanceExtraScore();
            // Example: with GetBigChanceExtraScore returning 5, a successful arrow adds 25
            // big-chance score.
            _eventSystem.BigChanceEventVm.IncreaseScore(20 + bigChanceExtraScore);
            _fishStatusVc.PlayDistanceTween(false);
        }

        private void SetDamage(int damage, bool bigChance)
        {
            _fishVm.SetDamage(damage);
            // Damage is applied first; if the fish has no HP left the shown value becomes 0, which
            // CreateDamage skips, so a finishing hit shows no number.
            damage = _fishVm.Hp > 0 ? damage : 0;
            CreateDamage(damage, bigChance);
        }

        private void PlayerAnimation()
        {
            var tensionViewModel = BF_App.Ioc.GetInstance<TensionViewModel>();

            if (_eventSystem.IsActiveBigChance)
            {
                return;
            }

            var playerPos = _playerVc.gameObject.transform.localPosition;
            var fishPos = _fishShoal.GetLocalPosition();

            // The angle from BF_Util.GetAngle is folded to |a/90| - 1, so 0 gives -1, 90 gives 0
            // and 180 gives 1; the same value sets the player's fighting pose and the rod bend
            // together with the current tension.
            var angle = (Mathf.Abs(BF_Util.GetAngle(playerPos, fishPos) / 90) - 1);

            //서있는 동작 상황이 없어서 0만 입력 
            int aniIndex = 0;
            _playerVc.SetFightingAniParameter(angle, aniIndex);
            BF_Camera.Instance.ChangeAnimation(CameraAnimationState.Fighting, true);
            _rodVc.SetBending(angle, tensionViewModel.TensionValue);
        }

        [UsedImplicitly]
        private void OnPlayGaugeBarAnimation(InGame_GaugeBarViewController.PunchStyle style)
        {
            _gaugeBarVc.PlayPunchAnimation(style);
        }

        private void CreateDamage(int value, bool bigChance)
        {
            Debug.LogFormat("[Fighting] Damage : " + value);
            if (value <= 0)
            {
                return;
            }

            var fileName = bigChance? "BigDamageText" : "DamageText";
            
            // The biting fish's world position becomes a screen point through Camera.main and then
            // a local point in the parent rect through the UI canvas camera; a pooled
            // BigDamageText or DamageText is spawned under that parent and placed there.
            var rectTransform = transform.parent.rectTransform();
            var camera = BF_UiManager.Instance.uiCanvas.worldCamera;
            var pos = _fishShoal.GetBiteFish().transform;

            var localPoint = UnityEngine.Vector2.zero;
            var screenPoint = UnityEngine.Camera.main.WorldToScreenPoint(pos.position);
            UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, camera, out localPoint);

            var effect = BF_PoolManager.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.Effect, fileName, rectTransform);
            effect.localPosition = localPoint;
            effect.GetComponent<DamageText>().SetDamage(value);
        }
    }
}
