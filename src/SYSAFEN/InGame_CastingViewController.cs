/*
 * Runs the lure-casting minigame that comes before a fight. Show resets the counters, takes the
 * number of steps from the equipped lure's lureActionCount, fills the shared curInGameLureAction
 * array with Normal and shows the first bar. After PlayCastingBar, each bar's punch completion
 * places a random zone and starts the pin. A reel tap pauses the pin, scores it and shows a
 * decision text, and one second later the next bar opens. After the last step the big-fish comment
 * plays, and when it slides out the fish bites, quest and inventory effects are applied and the
 * FSM moves to Fighting. If no tap comes within 10 seconds of the first pin, the game is reset to
 * Ready.
 */
using System;
using System.Collections;
using System.Linq;
using BaseFrame;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Diagnostics;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SYSAFEN
{
	public class InGame_CastingViewController : ViewController
	{
		#region SerializeField

		/// <summary>
		/// Indexed by _castingBarStep, which can reach _castingMaxStep - 1, so the array needs at
		/// least as many bars as the lure's action count.
		/// </summary>
		[SerializeField]
		private InGame_CastingBarViewController[] _castingBarVcs = new InGame_CastingBarViewController[3];
		
		[SerializeField]
		private DOTweenAnimation _castingButtonEffectAni;
		
		[SerializeField]
		private EventTrigger _reelButtonTrigger;
		
		[SerializeField]
		private Image _reelButtonCastingHookImage;

		[Header("Lure Action")]
		[SerializeField]
		private DOTweenAnimation _lureActionTweenAnimation;
		
		[SerializeField]
		private Image _lureIcon;

		[SerializeField]
		private Text _lureActionInfoTitleText;

		[SerializeField]
		private Text _lureActionInfoCountText;

		#endregion

		#region Field

		private FishViewModel _fishVm;

		private TournamentViewModel _tournamentVm;

		private InventoryViewModel _inventoryVm;
		
		private QuestViewModel _questVm;

		private InGame_CommentViewController _commentVc;

		private BF_Player _playerVc;

		private InGame_MainViewController _mainVc;

		private FishShoalController _fishShoal;
		
		/// <summary>
		/// Started only for step 0 and stopped on any tap or on Hide, so the time limit covers only
		/// the wait for the first tap.
		/// </summary>
		private Coroutine _castingTimeOutCoroutine;

		private Coroutine _castingCheckTime;

		private Coroutine _decisionCompleteCoroutine;

		/// <summary>
		/// Set on tap to ignore repeated taps. It is cleared only when the button effect tween
		/// completes, and that also hides the button.
		/// </summary>
		private bool _isCastingReelButton = false;

		private bool _isCastingBigFishText = false;

		private int _castingBarStep = 0;

		private int _castingMaxStep = 0;

		private int _castingTextStep = 0;

		private float _castingTime = 0f;

		/// <summary>
		/// Holds the sum of each bar's CheckZone result plus the perfect-count bonus from
		/// PlayComment, and is shown as a whole percentage.
		/// </summary>
		private float _castingScore = 0f;

		private IFsmGetter _fsmGetter;

		#endregion

		#region Constructor

		/// <summary>
		/// This must run before Show, because Show reads _inventoryVm, _fishVm and _playerVc. It
		/// also wires the comment view's slide-out hook, which is what carries the cast into
		/// fighting.
		/// </summary>
		public void Construct(IFsmGetter fsm, FishViewModel fishVm,
			InGame_CommentViewController commentVc)
		{
			_tournamentVm = BF_App.Ioc.GetInstance<TournamentViewModel>();
			_questVm = BF_App.Ioc.GetInstance<QuestViewModel>();
			_inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
			
			_fsmGetter = fsm;
			
			_fishVm = fishVm;
			_commentVc = commentVc;
			_commentVc.onBigFishSlideOutCompleted = () => StartCoroutine(CompleteBigFishTextAnimation());
			_playerVc = BF_Singleton_MonoBehaviour<BF_Player>.Instance;
			_mainVc = InGameSceneController.Ioc.GetInstance<InGame_MainViewController>();
			_fishShoal = InGameSceneController.Ioc.GetInstance<FishShoalController>();
		}

		#endregion

		#region View controller

		private void Start()
		{
			foreach (var castingBarVc in _castingBarVcs)
			{
				// Every bar shares one handler, and that handler works on the bar at
				// _castingBarStep rather than the bar that fired.
				castingBarVc.BindingEvent(CompleteCastingBarPunchAnimation);
			}

			_castingButtonEffectAni.AddOnComplete(CastingButtonEffectAniComplete);
			_reelButtonTrigger.AddTrigger(EventTriggerType.PointerClick, OnClickReelHook);
		}

		public override void Show()
		{
			base.Show();

			foreach (var castingBarVc in _castingBarVcs)
			{
				castingBarVc.Init();
			}
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ShowBaseInfoUi(false);
			
			_isCastingReelButton = false;
			_reelButtonTrigger.gameObject.SetActive(false);

			_isCastingBigFishText = false;
			
			_castingBarStep = 0;
			_castingTextStep = 0;
			_castingTime = 0f;
			_castingScore = 0f;
			
			// The entries start as Normal. PlayComment later counts the Perfect entries in this
			// array, and BiteFish passes the array to the fish.
			_castingMaxStep = _inventoryVm.GetUseLureRecord().lureActionCount;
			BB_GlobalData.curInGameLureAction = Enumerable.Repeat(BF_Enum.eCastingDecision.Normal, _castingMaxStep).ToArray();

			var targetCastingBarVc = _castingBarVcs[_castingBarStep];
			targetCastingBarVc.Show();

			_fishVm.Casting(_playerVc.GetLure());
			
			ShowLureActionDirection();
		}

		public override void Hide()
		{
			base.Hide();
			StopCastingTimeOut();
			StopDecisionTextAnimation();
			_commentVc.StopAnimation();
		}

		private void ShowLureActionDirection()
		{
			_lureIcon.sprite = ResourcesHelper.LoadLureThumbnail(_inventoryVm.GetUseLure());
			_lureActionInfoTitleText.text = "Lure Action";
			_lureActionInfoCountText.text =  $"X {_castingMaxStep}";
			_lureActionTweenAnimation.DORestart();
		}
		
		#endregion

		#region Action

		private void OnClickReelHook(BaseEventData eventData)
		{
			if (_isCastingReelButton == true)
				return;
			
			_isCastingReelButton = true;
			CastingButtonEffectAniPlay();

			StopCastingTimeOut();
			// The pin is paused before scoring so that CheckZone sees the position at the moment
			// of the tap, along with the elapsed _castingTime.
			_castingBarVcs[_castingBarStep].PausePin();
			CastingGroupBarZoneCheck();
		}
		
		#endregion

		#region Animation

		public void PlayCastingBar()
		{
			PlayCastingBarOpenAnimation(0);
		}

		private void PlayCastingBarOpenAnimation(int index)
		{
			var targetCastingBarVc = _castingBarVcs[index];
			targetCastingBarVc.Show();
			targetCastingBarVc.PlayOpen();
		}
		
		/// <summary>
		/// Moves the zone horizontally by a random x between -150 and 150 (for example 42 gives
		/// (42, 0, 0)), then starts the pin on the same bar.
		/// </summary>
		private void CompleteCastingBarPunchAnimation()
		{
			var pos = Vector3.zero;
			float randX = BF_Util.RandomRangeInclusive(-150, 150);
			pos.x = randX;
			_castingBarVcs[_castingBarStep].ResetZone(pos);
			CastingGroupCastingPinAniPlay();
		}

		/// <summary>
		/// Counts the seconds since the pin started, adding each frame's elapsed time.
		/// </summary>
		private IEnumerator CastingCheckTime()
		{
			_castingTime = 0f;
			while (true)
			{
				yield return null;
				_castingTime += Time.deltaTime;
			}
		}

		private void CastingGroupCastingPinAniPlay()
		{
			_reelButtonTrigger.gameObject.SetActive(true);

			var targetCastingBarVc = _castingBarVcs[_castingBarStep];
			var lureItem = _inventoryVm.GetUseLureRecord();
			// Pin speed is chosen per step from the lure record, so pinSpeed needs an entry for
			// each step.
			targetCastingBarVc.PlayPinAnimation(lureItem.pinSpeed[_castingBarStep]);

			// Each bar starts a fresh timer, which CastingCheckTime sets back to zero.
			_castingCheckTime = StartCoroutine(CastingCheckTime());

			if (_castingBarStep == 0)
			{
				_castingTimeOutCoroutine = StartCoroutine(StartCastingTimeOut());
			}
		}

		/// <summary>
		/// For example, with _castingBarStep at 1, bar 0 moves to y 60 at scale 0.5 and bar 1 moves
		/// to y 30 at scale 0.8. Bars 0 and 1 then run their frame, zone and cover tweens over 0.5,
		/// bar 1's pin is hidden, the step becomes 2 and bar 2 opens.
		/// </summary>
		private void PlayNextCastingAnimation()
		{
			if (_castingBarStep - 1 >= 0)
			{
				var prevCastingBarVc = _castingBarVcs[_castingBarStep-1];
				prevCastingBarVc.PlayMove(new Vector3(0f, 60f, 0f));
				prevCastingBarVc.PlayScale(new Vector3(0.5f, 0.5f, 0.5f));
			}
			
			var currentCastingBarVc = _castingBarVcs[_castingBarStep];
			currentCastingBarVc.PlayMove(new Vector3(0f, 30f, 0f));
			currentCastingBarVc.PlayScale(new Vector3(0.8f, 0.8f, 0.8f));
			
			//step 만큼 작아진다.
			for (int step = 0; step < _castingBarStep+1; step++)
			{
				var targetCastingBarVc = _castingBarVcs[step];
				targetCastingBarVc.PlayFrame(0.5f);
				targetCastingBarVc.PlayZone(0.5f);
				targetCastingBarVc.PlayCover(0.5f);
			}
			
			_castingBarVcs[_castingBarStep].HidePin();
			
			_castingBarStep++;
			PlayCastingBarOpenAnimation(_castingBarStep);
		}
		
		private void PlayDecisionTextAnimation()
		{
			var targetCastingBarVc = _castingBarVcs[_castingBarStep];
			targetCastingBarVc.PlayText(1f);
			_playerVc.PlayAnimationTrigger(PlayerAnimTrigger.LureAction);

			_decisionCompleteCoroutine = StartCoroutine(StartDecisionTextCompleteAnimation());
		}

		private void StopDecisionTextAnimation()
		{
			if (_decisionCompleteCoroutine == null)
				return;
			
			StopCoroutine(_decisionCompleteCoroutine);
			_decisionCompleteCoroutine = null;
		}

		/// <summary>
		/// With _castingMaxStep at 3, taps on steps 0 and 1 wait one second and then advance, while
		/// step 2 plays the comment at once. A max step of 0 or 1 goes straight to the comment
		/// after the first tap.
		/// </summary>
		private IEnumerator StartDecisionTextCompleteAnimation()
		{
			if (_castingBarStep >= _castingMaxStep-1)
			{
				//마지막막은 결정 완료 조건이 다름
				PlayComment();
				yield break;
			}
			
			yield return new WaitForSeconds(1f);
			PlayNextCastingAnimation();
		}

		private void PlayComment()
		{
			// For example, three Perfect entries add 0.04, so a score of 0.5 becomes 0.54 and
			// shows "54%". Four or more Perfect entries fall outside the table and add nothing.
			var perfectCount = BB_GlobalData.curInGameLureAction.Count(t => t == BF_Enum.eCastingDecision.Perfect);
			var scoreLists = new float[] { 0f, 0f, 0.015f, 0.04f }; //fish favorite value
			if (perfectCount < scoreLists.Length)
				_castingScore += scoreLists[perfectCount];
			
			_commentVc.SetBigFish($"{_castingScore*100f:f0}%");
			_commentVc.PlayAnimation(BF_Enum.eIngameCommentType.BigFish);
		}

		private IEnumerator CompleteBigFishTextAnimation()
		{
			// If Hide already ran, for instance after the timeout, the bite sequence is skipped.
			if (IsVisible == false)
				yield break;
			
			yield return null;
			
			var currentBarVc = _castingBarVcs[_castingBarStep];
			if (_isCastingBigFishText == false)
			{
				currentBarVc.DOPause();
				// Equation parameters are set before BiteFish, and the fish is picked before
				// GetBiteFish and before SetQuestMark, which reads FishId, Weight and Length.
				SetEquationParameters();
				
				yield return null;

				BiteFish();

				var bitedFish = _fishShoal.GetBiteFish();
				bitedFish.AttachToLure();
				_fishShoal.FishMoveEffectPlay(true);

				yield return null;
				_playerVc.PlayAnimation(PlayerAnim.Hook);

				var camera = BF_Singleton_MonoBehaviour<BF_Camera>.Instance;
				camera.ChangeAnimation(CameraAnimationState.CastingHook, true);
				
				ProcessQuest();
				SetQuestMark();
				
				// One lure and one line are consumed each time a cast reaches the bite.
				_inventoryVm.SubItemLureCount();
				_inventoryVm.SubItemLineCount();
				
				if (_tournamentVm.IsPlaying())
				{
					_tournamentVm.Challenge();
				}
				// 서버에 데이터 보내기
				InGameSceneController.AnalysePlay();

				yield return null;

				// StateChange
				_fsmGetter.GetFsm().ChangeState(InGameState.Fighting);
			}
		}

		/// <summary>
		/// Quest item progress is recorded only outside tournaments, and each capsule counts only
		/// while it is in use.
		/// </summary>
		private void ProcessQuest()
		{
			if (_tournamentVm.IsPlaying())
				return;
			
			_questVm.AddProgressbyItem(BB_GlobalData.curMapId, _inventoryVm.GetUseLure());
			_questVm.AddProgressbyItem(BB_GlobalData.curMapId, _inventoryVm.GetUseLine());
			
			if (_inventoryVm.GetUseAttackCapsule())
			{
				_questVm.AddProgressbyItem(BB_GlobalData.curMapId, _inventoryVm.GetWearAttackCapsule());	
			}

			if (_inventoryVm.GetUseExpCapsule())
			{
				_questVm.AddProgressbyItem(BB_GlobalData.curMapId, _inventoryVm.GetWearExpCapsule());
			}

			if (_inventoryVm.GetUseSpeedCapsule())
			{
				_questVm.AddProgressbyItem(BB_GlobalData.curMapId, _inventoryVm.GetWearSpeedCapsule());
			}
		}
		
		private void SetQuestMark()
		{
			if (InGame_TutorialFsm.IsPlaying())
				return;
			
			// The flags are combined with |=, so these checks can mark a quest fish but never
			// clear the mark. The tutorial skips both checks, and a tournament skips the stage
			// check.
			_fishVm.IsQuestFish |= _questVm.IsFishConditionLicense(BB_GlobalData.curWorldMapIndex, _fishVm.FishId);

			if (_tournamentVm.IsPlaying())
				return;
			
			_fishVm.IsQuestFish |= _questVm.IsFishConditionStage(BB_GlobalData.curMapId, _fishVm.FishId, _fishVm.Weight, _fishVm.Length);
		}

		private void CastingGroupBarZoneCheck()
		{
			// Stopping the timer freezes _castingTime at the tap, and that frozen value is what
			// CheckZone scores.
			if (_castingCheckTime != null)
			{
				StopCoroutine(_castingCheckTime);
			}

			var currentBarVc = _castingBarVcs[_castingBarStep];
			_castingScore += currentBarVc.CheckZone(_castingTime, _castingBarStep);
			PlayDecisionTextAnimation();
		}

		private void CastingButtonEffectAniPlay()
		{
			// The hook image is given alpha 0 before the effect tween restarts, so each tap starts
			// from the same color.
			_reelButtonCastingHookImage.color = new Color(0.7647059f, 1f, 1f, 0f);
			_castingButtonEffectAni.DORestart();
		}

		private void CastingButtonEffectAniComplete()
		{
			_isCastingReelButton = false;
			_reelButtonTrigger.gameObject.SetActive(false);
		}

		private void StopCastingTimeOut()
		{
			if (_castingTimeOutCoroutine == null)
				return;
			
			StopCoroutine(_castingTimeOutCoroutine);
			_castingTimeOutCoroutine = null;
		}
		
		private IEnumerator StartCastingTimeOut()
		{
			// Ten seconds without a tap ends the cast by resetting the game and returning the FSM
			// to Ready.
			yield return new WaitForSeconds(10f);

			// Timeout
			_mainVc.ResetGame();
			_fsmGetter.GetFsm().ChangeState(InGameState.Ready);
		}
		
		#endregion

		#region Fish

		private void BiteFish()
		{
			var fightVm = BF_App.Ioc.GetInstance<FightingViewModel>();
			// Retry reinitialises the existing fish without picking a new one, and Start
			// reinitialises and picks one. Any other mode does neither, but attributes and the
			// bite are still applied.
			switch (fightVm.StartMode)
			{
				case BF_Enum.eGameStartMode.Retry:
					
					_fishVm.Init(true);
					break;
				case BF_Enum.eGameStartMode.Start:
					_fishVm.Init(false);
					_fishVm.PickFish(_tournamentVm.IsPlaying());
					break;
			}
			_fishVm.SetAttribute(BB_GlobalData.curInGameLureAction);
			_fishVm.BiteFish();
		}

		#endregion

		#region Equation

		private void SetEquationParameters()
		{
			// Equation
			var mapId = BB_GlobalData.curMapId;
			var stageData = BF_App.Ioc.GetInstance<StageViewModel>();
			var playState = BF_App.Ioc.GetInstance<PlayStateViewModel>();
			var playerData = BF_App.Ioc.GetInstance<PlayerViewModel>();
			
			// Call ViewModel
			InGame_Equation.SetPlayer(playerData, playState, mapId, _tournamentVm.IsPlaying(), _inventoryVm);
			InGame_Equation.SetMisc(_inventoryVm, stageData);
		}

		#endregion
	}
}
