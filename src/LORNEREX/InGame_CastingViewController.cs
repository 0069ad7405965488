/*
 * Runs the casting minigame that leads into a fight. Construct must come first, because it
 * supplies the view models, the state machine and the comment controller, and Show reads the
 * player view model. Show resets the state and sizes the per-step result array from the lure in
 * use. Each step then runs as follows: a bar's punch animation places a random zone and starts the
 * pin and a frame timer; a reel press stops the pin, scores the zone and plays the judgement text;
 * the flow then opens the next bar or, on the last step, shows the big-fish comment. When that
 * comment slides out, the catch is set up and the state machine moves to Fighting, while ten
 * seconds without a first press resets to Ready.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using GalaSoft.MvvmLight.Ioc;
using EVVONEX;
using System.Collections;
using UnityEngine.Events;

namespace LORNEREX
{
    /// <summary>
    /// 인게임 캐스팅 화면 제어
    /// </summary>
    public class InGame_CastingViewController : BF_ViewController
    {
		/* 내부 참조 객체 */

		[SerializeField] private DOTweenAnimation _castingButtonEffectAni;				//캐스팅버튼 애니메이션
		[SerializeField] private EventTrigger _reelButtonTrigger;						//릴버튼 이벤트 트리거
		[SerializeField] private Image _reelButtonCastingHookImage;						//릴버튼 훅 이미지
		[SerializeField] private Text _lureActionInfoTitleText;							//루어 액션 정보 타이틀 텍스트
		[SerializeField] private Text _lureActionInfoCountText;							//루어 액션 정보 카운트 텍스트

		/// <summary>
		/// Each step uses the bar at the same index as _castingBarStep. Earlier bars stay on
		/// screen, moved and scaled, while the next one opens.
		/// </summary>
		[SerializeField] private InGame_CastingBarViewController[] _castingBarVcs = new InGame_CastingBarViewController[3];		/* 캐스팅바 컨트롤러 */
		InGame_CommentViewController _commentVc;										//인게임 코멘트 컨트롤러


		/* 내부 변수 */
		private InGame_FishViewModel _fishVm;											//인게임 물고기 뷰모델
		private TournamentViewModel _tournamentVm;										//토너먼트 뷰모델
		private PlayerViewModel _playerVm;												//플레이어 뷰모델
		private QuestViewModel _questVm;												//퀘스트 뷰모델
		private InGame_SceneMain _ingameSceneMainInstance;								//인게임씬 메인
		/// <summary>
		/// Set only while the first bar waits for its first press. It is cleared by
		/// StopCastingTimeOut.
		/// </summary>
		private Coroutine _castingTimeOutCoroutine;										//캐스팅 타임아웃 코루틴
		private Coroutine _castingCheckTime;											//체킹 타임 코루틴
		private Coroutine _decisionCompleteCoroutine;									//판정 연출 완료 체크용 코루틴
		/// <summary>
		/// Blocks further reel presses from the first press until the button effect finishes, which
		/// also hides the button.
		/// </summary>
		private bool _isCastingReelButton;												//캐스팅 중 릴버튼 처리 여부
		private bool _isCastingBigFishText;												//빅피쉬 텍스트 활성화 여부
		private int _castingBarStep;													//캐스팅바 진행 단계
        private int _castingMaxStep;													//캐스팅 최대 단계
		private int _castingTextStep;													//캐스팅 텍스트 출력 단계
		/// <summary>
		/// Reset and counted up per step by CastingCheckTime, then passed to CheckZone.
		/// </summary>
		private float _castingTime;														//캐스팅 체킹 시간
		/// <summary>
		/// Sum of each step's CheckZone result, plus the multi-Perfect bonus added in PlayComment.
		/// </summary>
		private float _castingScore;													//캐스팅 점수

		private IFsmGetter _fsmGetter;													//Fsm Getter : 캐스팅 성공 시 인게임_파이팅 상태 호출


		/* 초기화 */
		public void Construct(IFsmGetter fsm, InGame_FishViewModel fishVm, InGame_CommentViewController commentVc)
        {
            this._tournamentVm = SimpleIoc.Default.GetInstance<TournamentViewModel>();
			this._questVm = SimpleIoc.Default.GetInstance<QuestViewModel>();
            this._playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();

			this._fsmGetter = fsm;
			this._fishVm = fishVm;
			this._commentVc = commentVc;
			// Assigned with =, so it replaces any handler already set. The end of the big-fish
			// slide-out is what completes the cast.
			this._commentVc.onBigFishSlideOutCompleted = CompleteBigFishTextAnimation;
		}

        private void Start()
        {
			// Every bar reports its punch-animation end to the same handler, which reads
			// _castingBarStep to know which bar to continue.
			foreach(InGame_CastingBarViewController castingBarVc in this._castingBarVcs)
				castingBarVc.BindingEvent(CompleteCastingBarPunchAnimation);

			this._castingButtonEffectAni.AddOnComplete(CastingButtonEffectAniComplete);

			this._reelButtonTrigger.AddTrigger(EventTriggerType.PointerDown, OnClickReelHook);

            this._ingameSceneMainInstance = FindObjectOfType<InGame_SceneMain>();
        }

		/// <summary>
		/// 화면 출력
		/// </summary>
		public override void Show()
        {
            base.Show();

			foreach (InGame_CastingBarViewController castingBarVc in this._castingBarVcs)
				castingBarVc.Init();

			BF_UiManager.Instance.ShowBaseInfoUi(false);

			this._isCastingReelButton = false;
			this._reelButtonTrigger.gameObject.SetActive(false);
			
			this._lureActionInfoTitleText.text = "Lure Action";

			this._isCastingBigFishText = false;
			this._castingBarStep = 0;
			this._castingTextStep = 0;
			this._castingTime = 0;
			this._castingScore = 0;
			// One step per lure action. Each step gets one result slot in the shared
			// curInGameLureAction array, which PlayComment and SetFishData read later.
			this._castingMaxStep = this._playerVm.GetUseLureRecord().lureActionCount;
			BB_GlobalData.curInGameLureAction = new int[this._castingMaxStep];
			for(int i = 0; i < BB_GlobalData.curInGameLureAction.Length; i++)
				BB_GlobalData.curInGameLureAction[i] = 0;
			this._lureActionInfoCountText.text = string.Format("X {0}", this._castingMaxStep);

			// _castingBarStep was just reset to 0, so this is always the first bar.
			InGame_CastingBarViewController castingBarVc = this._castingBarVcs[this._castingBarStep];
			castingBarVc.Show();
		}

		/// <summary>
		/// 화면 숨김
		/// </summary>
        public override void Hide()
        {
            base.Hide();

			this.StopCastingTimeOut();
			this.StopDecisionTextAnimation();

			this._commentVc.StopAnimation();
		}

		/* Private Functions */

		/// <summary>
		/// 릴 버튼 클릭 시 호출되는 함수
		/// </summary>
		/// <param name="eventData">이벤트 정보</param>
		private void OnClickReelHook(BaseEventData eventData)
        {
            // Ignores presses until CastingButtonEffectAniComplete clears the flag, so each pin
            // run is judged once.
            if (this._isCastingReelButton)
                return;
            this._isCastingReelButton = true;

			CastingButtonEffectAniPlay();

			// Any press cancels the ten-second reset. It only runs during the first step, so later
			// steps have no timeout.
			this.StopCastingTimeOut();

			this._castingBarVcs[this._castingBarStep].PausePin();

			CastingGroupBarZoneCheck();
        }
		
		/// <summary>
		/// 캐스팅바 진행
		/// </summary>
        public void PlayCastingBar()
        {
			// Opens bar 0. CompleteCastingBarPunchAnimation, bound to every bar in Start, then
			// starts its pin.
			PlayCastingBarOpenAnimation(0);
        }

		/// <summary>
		/// 캐스팅바 열기 애니메이션
		/// </summary>
		private void PlayCastingBarOpenAnimation(int index)
        {
			InGame_CastingBarViewController castingBarVc = this._castingBarVcs[index];
			castingBarVc.Show();

			castingBarVc.PlayOpen();
		}

		/// <summary>
		/// 캐스팅바 펀치 애니메이션 완료 시 호출 함수
		/// </summary>
		private void CompleteCastingBarPunchAnimation()
        {
			Vector3 pos = Vector3.zero;
			// Shifts the target zone to a random x between -150 and 150 inclusive, so each step's
			// zone position differs.
			float randData = BF_Util.RandomRangeInclusive(-150, 150);
			pos.x = randData;

			this._castingBarVcs[this._castingBarStep].ResetZone(pos);
			CastingGroupCastingPinAniPlay();
        }

		/// <summary>
		/// 캐스팅 체킹 시간 연산 코루틴
		/// </summary>
		/// <returns>코루틴 정보</returns>
		private IEnumerator CastingCheckTime()
        {
			// Reset here so every step's time is measured from its own pin start.
			// CastingGroupBarZoneCheck stops this coroutine.
			this._castingTime = 0;

            while (true)
            {
				yield return null;

				this._castingTime += Time.deltaTime;
            }
        }

		/// <summary>
		/// 캐스팅 핀 애니메이션 진행
		/// </summary>
		private void CastingGroupCastingPinAniPlay()
        {
			// The reel button is activated only here. This is why _castingCheckTime is always set
			// by the time a press reaches CastingGroupBarZoneCheck.
			this._reelButtonTrigger.gameObject.SetActive(true);

			InGame_CastingBarViewController castingBarVc = this._castingBarVcs[this._castingBarStep];
			tbl_item lureRecord = this._playerVm.GetUseLureRecord();
			castingBarVc.PlayPinAnimation(lureRecord.pinSpeed[this._castingBarStep]);

			// The check time advances by each frame's elapsed time, so the scored time follows the
			// pin animation.
			this._castingCheckTime = StartCoroutine(CastingCheckTime());

			//캐스팅 바 1단계에서만 타임 아웃 시작
			if(this._castingBarStep == 0)
				this._castingTimeOutCoroutine = StartCoroutine(StartCastingTimeOut());
		}
		
		/// <summary>
		/// 캐스팅 다음 단계의 애니메이션 진행
		/// </summary>
		private void PlayNextCastingAnimation()
        {
			// No earlier bar exists on step 0. From step 1 on, the bar before the current one is
			// pushed further up and smaller.
			if (this._castingBarStep - 1 >= 0)
			{
				InGame_CastingBarViewController previousCastingBarVc = this._castingBarVcs[this._castingBarStep - 1];

				previousCastingBarVc.PlayMove(new Vector3(0, 60, 0));

				previousCastingBarVc.PlayScale(new Vector3(0.5f, 0.5f, 0.5f));
			}

			InGame_CastingBarViewController castingBarVc = this._castingBarVcs[this._castingBarStep];

			castingBarVc.PlayMove(new Vector3(0, 30, 0));

			castingBarVc.PlayScale(new Vector3(0.8f, 0.8f, 0.8f));

			// Runs over every bar shown so far, including the current one. For example, at step 1
			// it runs over bars 0 and 1.
			for (int index = 0; index < this._castingBarStep + 1; index++)
			{
				InGame_CastingBarViewController visibleCastingBarVc = this._castingBarVcs[index];

				visibleCastingBarVc.PlayFrame(0.5f);
				visibleCastingBarVc.PlayZone(0.5f);
				visibleCastingBarVc.PlayCover(0.5f);
			}

			this._castingBarVcs[this._castingBarStep].HidePin();

			// Advances before opening, so the next bar's punch callback and pin use the new index.
			// For example, 1 becomes 2 and bar 2 opens.
			this._castingBarStep++;

			PlayCastingBarOpenAnimation(this._castingBarStep);
		}

		/// <summary>
		/// 판정 텍스트 애니메이션 진행
		/// </summary>
		private void PlayDecisionTextAnimation()
        {
			InGame_CastingBarViewController castingBarVc = this._castingBarVcs[this._castingBarStep];
			castingBarVc.PlayText(1f);

			BF_Player.Instance.SetLureActionAnimation();

			// Kept so Hide can cancel a pending move to the next bar.
			this._decisionCompleteCoroutine = StartCoroutine(StartDecisionTextCompleteAnimation());
		}

		/// <summary>
		/// 판정 텍스트 애니메이션 출력 중지 함수
		/// </summary>
		private void StopDecisionTextAnimation()
        {
            if (this._decisionCompleteCoroutine == null)
                return;

            StopCoroutine(this._decisionCompleteCoroutine);
            this._decisionCompleteCoroutine = null;
        }

		/// <summary>
		/// 판정 텍스트 완료시 호출 코루틴
		/// </summary>
		/// <returns>코루틴 정보</returns>
		private IEnumerator StartDecisionTextCompleteAnimation()
        {
			// On the last step the comment plays at once, without the one-second pause. With a max
			// of 3, steps 0 and 1 wait and advance, and step 2 ends the cast. With a max of 1, the
			// first press ends it.
			if (this._castingBarStep >= this._castingMaxStep - 1)
			{
				PlayComment();
				yield break;
			}

			yield return new WaitForSeconds(1f);

			PlayNextCastingAnimation();
		}

		/// <summary>
		/// 코멘트 진행
		/// </summary>
		private void PlayComment()
        {
			int curPoint = 0;
            // Counts the steps whose stored result is Perfect. The slots are read as ints and
            // compared against the enum value.
            for(int step = 0; step < BB_GlobalData.curInGameLureAction.Length; step++)
            {
                if(BB_GlobalData.curInGameLureAction[step] == (int)eLureJudgeResult.Perfect)
                {
					curPoint++;
                }
            }

            // The bonus is added only for two Perfects (+0.015) or three (+0.04). Any other count
            // leaves the score unchanged. For example, 0.5 with three Perfects becomes 0.54, shown
            // as "54%".
            if(curPoint == 1)
            {
				_castingScore = _castingScore;
            }
            else if(curPoint == 2)
            {
				_castingScore += 0.015f;
			}
			else if(curPoint == 3)
            {
				_castingScore += 0.04f;
			}
			else
            {
				_castingScore = _castingScore;
			}

			// The score is a fraction. It is multiplied by 100 and printed with no decimals.
			this._commentVc.SetBigFish(string.Format("{0:f0}%", _castingScore * 100));
			this._commentVc.PlayAnimation(eIngameCommentType.BigFish);
		}

		/// <summary>
		/// 코멘트 : 빅 피쉬 텍스트 애니메이션 완료
		/// </summary>
		private void CompleteBigFishTextAnimation()
		{
			// The comment controller can report the slide-out after this view is hidden. In that
			// case the cast is not completed.
			if (!IsVisible)
				return;

			InGame_CastingBarViewController castingBarVc = this._castingBarVcs[this._castingBarStep];

			if (!this._isCastingBigFishText)
            {
				// Pauses DOTween tweens targeting the current bar's controller before the scene
				// switches to the hook animations.
				castingBarVc.DOPause();

				CastingGroupCastingSuc();

				BF_Player.Instance.ChangeAnimation(ePlayerAniType.SYSAFEN_Pc01_Cas_hook_1);
				BF_Camera.Instance.ChangeAnimation(eCameraAniType.Camera_Casting_hook);

				FishShoalController fishShoalController = SimpleIoc.Default.GetInstance<FishShoalController>();
				fishShoalController.SetFishData(eFishType.Nomal, BB_GlobalData.curMapId, BB_GlobalData.curInGameLureAction);
				
				BF_Sound.Instance.PlayEffect("Voice_Hook");
				BF_Sound.Instance.PlayBgm("BGM_Play_Fighting_01");

				//튜토리얼 중에는 도감, 미션 체크 안함.
				if (!InGame_TutorialFsm.IsPlaying())
					CheckFishMark();

				// CheckFishMark reads the lure and line in use, and runs before their counts are
				// reduced.
				this._playerVm.SubItemLureCount();
				this._playerVm.SubItemLineCount();

				// The tournament is charged an attempt only while one is running.
				if (this._tournamentVm.IsPlaying())
					this._tournamentVm.Challenge();

				// The retention event name is formatted from both derived values, each cast to
				// int, which truncates toward zero.
				float idData = BB_GlobalData.curWorldMapIndex;
				idData *= 0.0001f;
				float idStage = BB_GlobalData.curMapId;
				idStage = idData * 0.001f - BB_GlobalData.curWorldMapIndex * 0.001f;
				BF_Analytics.Instance.AdbrixRetention(String.Format("PLAYw{0}s{1}", (int)idData, (int)idStage));
				// Last step, after the fish, counts and analytics are all set up.
				this._fsmGetter.GetFsm().ChangeState(InGameState.Fighting);
			}
		}

		/// <summary>
		/// 물고기 마크 체크
		/// </summary>
		private void CheckFishMark()
		{
			// All marks are cleared first, so each fish starts with no leftover flags from the
			// previous catch.
			this._fishVm.isBigBass = false;
			this._fishVm.isBigFish = false;
			this._fishVm.isBossFish = false;
			this._fishVm.isLuckyFish = false;
			this._fishVm.isQuestFish = false;
			this._fishVm.isSpecialFish = false;

			PlayerData playerData = BF_DataManager.Instance.playerData;

			int missionCount = 0;
			// For each of three scenario mission slots, this counts whether the fish qualifies. It
			// also records one consumption each of the lure, the line and every capsule in use.
			for (int i = 0; i < 3; i++) 
			{
				if (this._questVm.GetScenarioMissionFishCheck(BB_GlobalData.curMapId, i, this._fishVm.FishId, this._fishVm.Weight, this._fishVm.Length))
				{
					missionCount++;
				}

				this._questVm.AddScenarioMissionItemCount(BB_GlobalData.curMapId, i, this._playerVm.GetUseLure(), eQuestType.ItemConsume);
				this._questVm.AddScenarioMissionItemCount(BB_GlobalData.curMapId, i, this._playerVm.GetUseLine(), eQuestType.ItemConsume);
				if (this._playerVm.GetUseAttackCapsule())
				{
					this._questVm.AddScenarioMissionItemCount(BB_GlobalData.curMapId, i, this._playerVm.GetWearAttackCapsule(), eQuestType.ItemConsume);
				}
				if (this._playerVm.GetUseExpCapsule())
				{
					this._questVm.AddScenarioMissionItemCount(BB_GlobalData.curMapId, i, this._playerVm.GetWearExpCapsule(), eQuestType.ItemConsume);
				}
				if (this._playerVm.GetUseSpeedCapsule())
				{
					this._questVm.AddScenarioMissionItemCount(BB_GlobalData.curMapId, i, this._playerVm.GetWearSpeedCapsule(), eQuestType.ItemConsume);
				}
			}

			// The fish is a quest fish if it meets any of the repeat, final or license checks, or
			// any scenario slot.
			this._fishVm.isQuestFish = this._questVm.GetRepeatMissionCheck(BB_GlobalData.curMapId, this._fishVm.FishId, this._fishVm.Weight, this._fishVm.Length);
            this._fishVm.isQuestFish |= this._questVm.GetFinalMissionCheck(BB_GlobalData.curMapId, this._fishVm.FishId);
			this._fishVm.isQuestFish |= this._questVm.GetLicenseMissionCheck(BB_GlobalData.curWorldMapIndex, this._fishVm.FishId);
			if (missionCount > 0)
			{
				this._fishVm.isQuestFish = true;
			}


			// The boss is the last entry of the stage's general fish list. A boss never takes the
			// lucky or special flags from the global data.
			if (this._fishVm.FishId == BF_Table.Instance.GetTblStage(BB_GlobalData.curMapId).fishListGeneral[BF_Table.Instance.GetTblStage(BB_GlobalData.curMapId).fishListGeneral.Length - 1])
			{
				this._fishVm.isBossFish = true;
			}
			else
			{
				this._fishVm.isLuckyFish = BB_GlobalData.isLuckyFish;
				this._fishVm.isSpecialFish = BB_GlobalData.isSpecialFish;
			}

			// Heavy fish split by type. Types within the Wolf..Bass or Alaska..ElegantBass enum
			// ranges are marked big bass, and all others big fish.
			if (InGame_Equation.Instance.saveWeight >= 3.45f)
			{
				if ((BF_Table.Instance.GetTblFishInfo(this._fishVm.FishId).fishType >= (int)eFishType.Wolf &&
					BF_Table.Instance.GetTblFishInfo(this._fishVm.FishId).fishType <= (int)eFishType.Bass) ||
					(BF_Table.Instance.GetTblFishInfo(this._fishVm.FishId).fishType >= (int)eFishType.Alaska &&
					BF_Table.Instance.GetTblFishInfo(this._fishVm.FishId).fishType <= (int)eFishType.ElegantBass))
				{
					this._fishVm.isBigBass = true;
				}
				else
				{
					this._fishVm.isBigFish = true;
				}
			}
		}

		/// <summary>
		/// 캐스팅 그룹 - 바 존 체크
		/// </summary>
		private void CastingGroupBarZoneCheck()
        {
			// Freezes the step time at the press, so CheckZone scores the moment the pin was
			// stopped.
			StopCoroutine(this._castingCheckTime);

			InGame_CastingBarViewController castingBarVc = this._castingBarVcs[this._castingBarStep];
			// Scoring happens before the judgement text, which then shows the result for this same
			// step.
			this._castingScore += castingBarVc.CheckZone(this._castingTime, this._castingBarStep);

			PlayDecisionTextAnimation();
		}
		
		/// <summary>
		/// 캐스팅 버튼 이펙트 애니메이션 실행
		/// </summary>
		private void CastingButtonEffectAniPlay()
        {
			// Clears the hook image alpha to 0 before restarting the button effect tween.
			this._reelButtonCastingHookImage.color = new Color(195f / 255f, 1f, 1f, 0);  //훅 이미지 컬러 0으로

			this._castingButtonEffectAni.DORestart();
        }

		/// <summary>
		/// 캐스팅 버튼 이펙트 완료 시 호출 함수
		/// </summary>
		private void CastingButtonEffectAniComplete()
        {
			// Re-enables pressing and hides the button until the next pin run activates it.
			this._isCastingReelButton = false;
			this._reelButtonTrigger.gameObject.SetActive(false);
		}

		/// <summary>
		/// 캐스팅 타임아웃 중지
		/// </summary>
		private void StopCastingTimeOut()
        {
			if (this._castingTimeOutCoroutine == null)
				return;

			StopCoroutine(this._castingTimeOutCoroutine);
			this._castingTimeOutCoroutine = null;
		}

		/// <summary>
		/// 캐스팅 10초간 미진행 시
		/// </summary>
		/// <returns>코루틴 정보</returns>
		private IEnumerator StartCastingTimeOut()
        {
			// Reached only if no press came within ten seconds of the first pin starting. The
			// scene resets and the state machine returns to Ready.
			yield return new WaitForSeconds(10f);

			this._ingameSceneMainInstance.ResetGame();
			this._fsmGetter.GetFsm().ChangeState(InGameState.Ready);
		}

		/// <summary>
		/// 캐스팅 성공함수
		/// </summary>
		private void CastingGroupCastingSuc()
        {
			FishShoalController fishShoalController = SimpleIoc.Default.GetInstance<FishShoalController>();
			fishShoalController.SetFish();
			fishShoalController.SetBite(BF_Player.Instance.GetLure());

			// Fences the player to a box around the shoal. For example, a shoal at x=40, z=100
			// gives left 30, right 50, back 65 and front 105.
			BB_GlobalData.limiteZoneLeft = fishShoalController.transform.localPosition.x - 10;				//플레이어가 못가는 좌측 제한선
			BB_GlobalData.limiteZoneRight = fishShoalController.transform.localPosition.x + 10;				//플레이어가 못가는 우측 제한선
			BB_GlobalData.limiteZoneBack = fishShoalController.transform.localPosition.z - 35;				//플레이어가 못가는 뒤쪽 제한선
			BB_GlobalData.limiteZoneFront = fishShoalController.transform.localPosition.z + 5;				//플레이어가 못가는 앞쪽 제한선

			// Half the line's range. For example, a range of 60 gives 30.
			BB_GlobalData.fishUiDistance = this._playerVm.GetUseLineRecord().range * 0.5f;
		}
	}
}
