/*
 * Drives the in-game tutorial overlay. OpenDialog fetches the step's lines from
 * InGame_TutorialViewModel, shows the view and, in modal style, starts WaitForCompleteCoroutine,
 * which shows the lines one per skip-button press, fades a dimming blind and per-step highlight
 * groups in and out, and closes the dialog at the end. SetOnCanvasGroup and SetOffCanvasGroup pair
 * up by array and index: the first fades a group in and starts looping attention tweens, and the
 * second fades it out and kills them. FreeStyleTentionCheck polls the fight's tension state for a
 * timed window and opens a tension dialog whenever that state changes, sharing _tentionState and
 * OnFreestyleCompleted with the waiting coroutine. Tension steps pause the game through
 * Time.timeScale, which is why the blind fade-in runs on unscaled time.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

namespace SYSAFEN
{
	public class InGame_TutorialViewController : ViewController
	{
		[SerializeField]
		private DOTweenAnimation _slideTween;
		[SerializeField]
		private DOTweenAnimation _lureActionSlideTween;
		[SerializeField]
		private CanvasGroup[] _tutorial_Canvas;
		[SerializeField]
		private GameObject _blindObj;
		[SerializeField]
		private CanvasGroup _blindCavas;

		[Header("Casting")]
		[SerializeField]
		private Transform _casting_TouchTrans;
		[SerializeField]
		private Image _casting_BarImg;
		[SerializeField]
		private Transform _casting_LureActionTrans;

		[Header("Fighting")]
		[SerializeField]
		private Transform _fighting_ReelTrans;
		[SerializeField]
		private Image _fighting_ReelImg;
		[SerializeField]
		private Transform _left_Event_CirTrans;
		[SerializeField]
		private Transform _left_Event_HandTrans;
		[SerializeField]
		private Transform _bigChance_MainTrans;
		[SerializeField]
		private Transform _bigChance_RootTrans;
		[SerializeField]
		private Transform _bigChance_BallTrans;
		[SerializeField]
		private Transform _bigChance_BallEffectTrans;

		[Header("Landing")]
		[SerializeField]
		private Image _Landing_ResultImg;

		[Header("MenuInfo")]
		[SerializeField]
		private Transform _MainMenu_Trans;
		[SerializeField]
		private Transform _MainMenu_FingerPointTrans;
		[SerializeField]
		private Image _MainMenu_FingerPointImg;
		[SerializeField]
		private CanvasGroup[] _MainMenu_Canvas;
		[SerializeField]
		private Transform[] _MainMenu_ArrowTrans;
		[SerializeField]
		private Image[] _MainMenu_ArrowImg;
		[SerializeField]
		private Transform _ItemslotMenu_Trans;
		[SerializeField]
		private Image _ItemslotMenu_Img;
		[SerializeField]
		private Image _BottomMenu_MainImg;
		[SerializeField]
		private Image _BottomMenu_BoxImg;
		[SerializeField]
		private Transform _BottomMenu_FingerTrans;

		[Header("Message")]
		[SerializeField]
		private GameObject _messageObj;
		[SerializeField]
		private GameObject _lureAtctionMessageObj;
		[SerializeField]
		private Text _message;
		[SerializeField]
		private Text _lureAtctionMessage;
		[SerializeField]
		private Button _skipButton;

		/// <summary>
		/// Set by the skip button listener and consumed by WaitForInputCoroutine, which clears it
		/// both before and after each wait.
		/// </summary>
		private bool _skipClicked = false;
		/// <summary>
		/// Modal flag from the latest OpenDialog call, read later when the fade-in completes to
		/// decide whether the view blocks touches.
		/// </summary>
		private bool _modelStyle;
		/// <summary>
		/// Each of these two flags becomes true the first time its tension message pauses the game,
		/// and later messages of that kind then take the non-pausing path.
		/// </summary>
		private bool _isFirstTentionLowOverMessage;
		private bool _isFirstTentionHighOverMessage;
		/// <summary>
		/// True from the moment a slide-in plays until CloseDialog, so a dialog reopened while one
		/// is showing does not replay its slide-in.
		/// </summary>
		private bool _isCommenting;
		private bool _isCommented;

		/// <summary>
		/// Set by FreeStyleTentionCheck when its timed window ends; the repeat tension waits also
		/// stop on it.
		/// </summary>
		public bool OnFreestyleCompleted = false;

		/// <summary>
		/// Last tension value seen by FreeStyleTentionCheck, used both to detect changes and as the
		/// wait condition for repeat tension messages.
		/// </summary>
		private TutorialTention _tentionState;
		private InGame_TutorialViewModel _viewModel;
		/// <summary>
		/// Handle of the most recent modal dialog coroutine, returned by WaitForComplete so callers
		/// can yield on it.
		/// </summary>
		private Coroutine _waitCompleteCoroutine;

		public Transform BlindObjTransform
		{
			get { return _blindObj.transform; }
		}

		protected override void Awake()
		{
			base.Awake();

			_viewModel = new InGame_TutorialViewModel();
			_skipButton.onClick.AddListener(() =>
			{
				_skipClicked = true;
			});
		}

		/// <summary>
		/// Moves the blind under the UI manager as its first child, so it renders behind that
		/// manager's other children, and starts it fully transparent with the lure-action message
		/// hidden.
		/// </summary>
		private void OnSpawned()
		{
			_blindObj.transform.SetParent(BF_UiManager.Instance.transform);
			_blindObj.transform.SetAsFirstSibling();
			_blindCavas.alpha = 0;
			_lureAtctionMessageObj.SetActive(false);
		}

		protected override void OnFadeInComplete()
		{
			base.OnFadeInComplete();
			// Non-modal dialogs leave blocksRaycasts off so touches still reach the game beneath
			// the overlay.
			_canvasGroup.blocksRaycasts = _modelStyle;
		}

		/// <summary>
		/// Shows the first line of the step at once. In modal style the coroutine then takes over
		/// the remaining lines and the closing; non-modal dialogs only slide in and stay until
		/// CloseDialog is called.
		/// </summary>
		public void OpenDialog(TutorialStep step, bool modalStyle = true)
		{
			Debug.LogFormat("[Tutorial] Open : {0}", step);
			_modelStyle = modalStyle;
			string[] texts = _viewModel.GetDialogTexts(step);
			// A step with no lines neither shows the view nor starts a coroutine, so
			// _waitCompleteCoroutine keeps whatever value it had before.
			if (texts.Length == 0)
			{
				return;
			}

			_message.text = texts[0];

			Show();

			if (modalStyle)
			{
				_waitCompleteCoroutine = StartCoroutine(WaitForCompleteCoroutine(step));
			}
			else
			{
				_slideTween.DORestartById("SlideIn");
			}
		}

		/// <summary>
		/// LureAction uses its own message box and slide tween. Every other step, including the
		/// default, slides the shared box out.
		/// </summary>
		public void CloseDialog(TutorialStep step = TutorialStep.Ready)
		{
			_isCommenting = false;
			if (step == TutorialStep.LureAction)
			{
				_lureAtctionMessageObj.SetActive(true);
				_messageObj.SetActive(false);
				_lureActionSlideTween.DORestartById("SlideOut_LureAction");
			}
			else
				_slideTween.DORestartById("SlideOut");

			Hide();
		}

		/// <summary>
		/// Returns null before any modal dialog has opened, and for a non-modal or empty step it
		/// returns the previous modal coroutine rather than a new one.
		/// </summary>
		public Coroutine WaitForComplete()
		{
			return _waitCompleteCoroutine;
		}

		public void WaitForFreeStyle(FightingViewController fightingVm)
		{
			StartCoroutine(FreeStyleTentionCheck(fightingVm));
		}

		/// <summary>
		/// Runs for 7 seconds of scaled time. Because Time.deltaTime is zero while a tension
		/// message has set timeScale to 0, the paused time does not count. At 60 frames per second
		/// that is about 420 unpaused frames.
		/// </summary>
		IEnumerator FreeStyleTentionCheck(FightingViewController fightingVm)
		{
			var freestyleTime = 0.0f;
			while (7f > freestyleTime)
			{
				TutorialTention tention = fightingVm.GaugeBarVc.TentionBarVc.TotoritalTentionOverCheck;
				// While the tension value is unchanged the loop only advances the timer, so each
				// dialog opens once per change rather than every frame.
				if (_tentionState == tention)
				{
					freestyleTime += Time.deltaTime;
					yield return null;
					continue;
				}
				_tentionState = tention;
				// Other tension values, such as TentionGetOff, only update _tentionState, and that
				// is what releases the repeat-message waits.
				switch (tention)
				{
					case TutorialTention.TentionLowOver:
						OpenDialog(TutorialStep.TensionLow);
						break;
					case TutorialTention.TentionHighOver:
						OpenDialog(TutorialStep.TensionHight);
						break;
				}

				freestyleTime += Time.deltaTime;
				yield return null;
			}

			OnFreestyleCompleted = true;
		}

		/// <summary>
		/// Reads the step's lines again, then plays each line in turn with a skip press between
		/// lines. Matching against texts[n] is by string content, so the actions for an index also
		/// run on any other line that has equal text.
		/// </summary>
		IEnumerator WaitForCompleteCoroutine(TutorialStep step)
		{
			string[] texts = _viewModel.GetDialogTexts(step);

			if (texts.Length == 0)
				yield break;

			// Only the first opening since the last close plays the slide-in and switches message
			// boxes; a reopen while _isCommenting is true goes straight to the lines.
			if (!_isCommenting)
			{
				_isCommenting = true;
				if (step == TutorialStep.LureAction)
				{
					_lureAtctionMessageObj.SetActive(true);
					_messageObj.SetActive(false);
					_lureActionSlideTween.DORestartById("SlideIn_LureAction");
				}
				else
				{
					// Swaps back to the shared message box only when it is not already active,
					// which happens after a LureAction dialog left it hidden.
					if (!_messageObj.activeInHierarchy)
					{
						_lureAtctionMessageObj.SetActive(false);
						_messageObj.SetActive(true);
					}
					_slideTween.DORestartById("SlideIn");
				}

				// These flags are still false on a first tension message, so the half-second delay
				// before the lines applies only to later messages of that kind.
				if (step == TutorialStep.TensionHight && _isFirstTentionHighOverMessage)
				{
					yield return new WaitForSeconds(0.5f);
				}

				if (step == TutorialStep.TensionLow && _isFirstTentionLowOverMessage)
				{
					yield return new WaitForSeconds(0.5f);
				}
			}

			foreach (string text in texts)
			{
				switch (step)
				{
					case TutorialStep.Ready:
						if (text.Equals(texts[4]))
						{
							SetFadeInBlindCanvas();
							SetOnCanvasGroup(_tutorial_Canvas, 0, CANVASGROUP_TYPE.STEP);
						}
						break;
					case TutorialStep.LureAction:
						if (text.Equals(texts[1]))
						{
							SetFadeInBlindCanvas();
							SetOnCanvasGroup(_tutorial_Canvas, 1, CANVASGROUP_TYPE.STEP);
						}
						break;
					case TutorialStep.TensionHight:
						// On the first message of this kind the game pauses until the player has
						// stepped through all lines, and the final switch below resumes it.
						if (_isFirstTentionHighOverMessage == false)
						{
							_isFirstTentionHighOverMessage = true;
							SetFadeInBlindCanvas();
							SetFadeInScale();
						}
						else
						{
							// Waits on the state written by FreeStyleTentionCheck, so this ends
							// when that loop sees TentionGetOff or when the loop finishes.
							yield return new WaitUntil(() => _tentionState == TutorialTention.TentionGetOff || OnFreestyleCompleted);
							// The repeat path ends here with yield break, so it skips the closing
							// switch; timeScale needs no reset because the first message already
							// restored it.
							yield return new WaitForSeconds(0.5f);
							CloseDialog();
							yield break;
						}
						break;
					case TutorialStep.TensionLow:
						if (_isFirstTentionLowOverMessage == false)
						{
							_isFirstTentionLowOverMessage = true;
							SetFadeInBlindCanvas();
							SetFadeInScale();
						}
						else
						{
							yield return new WaitUntil(() => _tentionState == TutorialTention.TentionGetOff || OnFreestyleCompleted);
							yield return new WaitForSeconds(0.5f);
							CloseDialog();
							yield break;
						}
						break;
					case TutorialStep.FightingHook:
						if (text.Equals(texts[1]))
						{
							SetFadeInBlindCanvas();
						}
						if (text.Equals(texts[4]))
						{
							SetOnCanvasGroup(_tutorial_Canvas, 2, CANVASGROUP_TYPE.STEP);
						}
						break;
					case TutorialStep.FightingDirectionEvent:
						if (text.Equals(texts[0]))
						{
							SetFadeInBlindCanvas();
						}
						if (text.Equals(texts[2]))
						{
							SetOnCanvasGroup(_tutorial_Canvas, 3, CANVASGROUP_TYPE.STEP);
						}
						break;
					case TutorialStep.FightingBigChance1:
						SetFadeInBlindCanvas();
						SetOnCanvasGroup(_tutorial_Canvas, 4, CANVASGROUP_TYPE.STEP);
						break;
					case TutorialStep.FightingBigChance2:
						break;
					case TutorialStep.FightingBigChance3:
						break;
					case TutorialStep.Landing:
						if (text.Equals(texts[0]))
						{
							// From Landing on, the blind sits under this view as its first child
							// instead of under the UI manager.
							_blindObj.transform.SetParent(gameObject.transform);
							_blindObj.transform.SetAsFirstSibling();
						}
						if (text.Equals(texts[1]))
						{
							SetOnCanvasGroup(_tutorial_Canvas, 5, CANVASGROUP_TYPE.STEP);
							SetFadeInBlindCanvas();
						}
						break;
					case TutorialStep.MenuInto:
						{
							if (text.Equals(texts[0]))
							{
								SetOnCanvasGroup(_tutorial_Canvas, 6, CANVASGROUP_TYPE.STEP);
							}
							if (text.Equals(texts[1]))
							{
								SetOnCanvasGroup(_tutorial_Canvas, 7, CANVASGROUP_TYPE.STEP);
							}
							if (text.Equals(texts[2]))
							{
								SetOffCanvasGroup(_tutorial_Canvas, 7, CANVASGROUP_TYPE.STEP);
								// Slides the main menu 370 units right relative to its current
								// position, and the texts[10] branch slides it back by the same
								// amount.
								_MainMenu_Trans.DOLocalMoveX(370, 0.3f).SetRelative().SetLoops(1).SetEase(Ease.Unset);
							}
							if (text.Equals(texts[3]))
							{
								// Each later line moves the highlight one entry along
								// _MainMenu_Canvas, from index 0 through 6, hiding the previous
								// entry as the next one appears.
								SetOnCanvasGroup(_MainMenu_Canvas, 0, CANVASGROUP_TYPE.MAINMENU);
							}
							if (text.Equals(texts[4]))
							{
								SetOffCanvasGroup(_MainMenu_Canvas, 0, CANVASGROUP_TYPE.MAINMENU);
								SetOnCanvasGroup(_MainMenu_Canvas, 1, CANVASGROUP_TYPE.MAINMENU);
							}
							if (text.Equals(texts[5]))
							{
								SetOffCanvasGroup(_MainMenu_Canvas, 1, CANVASGROUP_TYPE.MAINMENU);
								SetOnCanvasGroup(_MainMenu_Canvas, 2, CANVASGROUP_TYPE.MAINMENU);
							}
							if (text.Equals(texts[6]))
							{
								SetOffCanvasGroup(_MainMenu_Canvas, 2, CANVASGROUP_TYPE.MAINMENU);
								SetOnCanvasGroup(_MainMenu_Canvas, 3, CANVASGROUP_TYPE.MAINMENU);
							}
							if (text.Equals(texts[7]))
							{
								SetOffCanvasGroup(_MainMenu_Canvas, 3, CANVASGROUP_TYPE.MAINMENU);
								SetOnCanvasGroup(_MainMenu_Canvas, 4, CANVASGROUP_TYPE.MAINMENU);
							}
							if (text.Equals(texts[8]))
							{
								SetOffCanvasGroup(_MainMenu_Canvas, 4, CANVASGROUP_TYPE.MAINMENU);
								SetOnCanvasGroup(_MainMenu_Canvas, 5, CANVASGROUP_TYPE.MAINMENU);
							}
							if (text.Equals(texts[9]))
							{
								SetOffCanvasGroup(_MainMenu_Canvas, 5, CANVASGROUP_TYPE.MAINMENU);
								SetOnCanvasGroup(_MainMenu_Canvas, 6, CANVASGROUP_TYPE.MAINMENU);
							}
							if (text.Equals(texts[10]))
							{
								SetOffCanvasGroup(_MainMenu_Canvas, 6, CANVASGROUP_TYPE.MAINMENU);
								_MainMenu_Trans.DOLocalMoveX(-370, 0.3f).SetRelative().SetLoops(1).SetEase(Ease.Unset);
								SetOnCanvasGroup(_tutorial_Canvas, 8, CANVASGROUP_TYPE.STEP);
							}
							if (text.Equals(texts[12]))
							{
								SetOffCanvasGroup(_tutorial_Canvas, 8, CANVASGROUP_TYPE.STEP);
							}
							if (text.Equals(texts[13]))
							{
								SetOnCanvasGroup(_tutorial_Canvas, 9, CANVASGROUP_TYPE.STEP);
							}
							if (text.Equals(texts[15]))
							{
								SetOffCanvasGroup(_tutorial_Canvas, 9, CANVASGROUP_TYPE.STEP);
							}
							break;
						}
				}
				// The line goes into whichever message box this step uses, and the next line waits
				// for a skip press.
				if (step == TutorialStep.LureAction)
					_lureAtctionMessage.text = text;
				else
					_message.text = text;
				yield return StartCoroutine(WaitForInputCoroutine());
			}
			// After the last line the dialog closes, and each step undoes what its lines turned
			// on: blind, highlight group, or for tension steps the pause.
			CloseDialog(step);
			switch (step)
			{
				case TutorialStep.Ready:
					SetFadeOutBlindCanvas();
					SetOffCanvasGroup(_tutorial_Canvas, 0, CANVASGROUP_TYPE.STEP);
					break;
				case TutorialStep.LureAction:
					SetFadeOutBlindCanvas();
					SetOffCanvasGroup(_tutorial_Canvas, 1, CANVASGROUP_TYPE.STEP);
					break;
				case TutorialStep.TensionHight:
					SetFadeOutScale();
					SetFadeOutBlindCanvas();
					break;
				case TutorialStep.TensionLow:
					SetFadeOutScale();
					SetFadeOutBlindCanvas();
					break;
				case TutorialStep.FightingHook:
					SetFadeOutBlindCanvas();
					SetOffCanvasGroup(_tutorial_Canvas, 2, CANVASGROUP_TYPE.STEP);
					break;
				case TutorialStep.FightingDirectionEvent:
					SetFadeOutBlindCanvas();
					SetOffCanvasGroup(_tutorial_Canvas, 3, CANVASGROUP_TYPE.STEP);
					break;
				case TutorialStep.FightingBigChance1:
					SetFadeOutBlindCanvas();
					break;
				case TutorialStep.FightingBigChance2:
					break;
				case TutorialStep.FightingBigChance3:
					break;
				case TutorialStep.Landing:
					// Reports tutorial progress through the Adbrix platform service at Landing and
					// again at MenuInto.
					PlatformService.Adbrix.AdbirxNewUserSession("TutoLanding");
					SetFadeOutBlindCanvas();
					SetOffCanvasGroup(_tutorial_Canvas, 5, CANVASGROUP_TYPE.STEP);
					break;
				case TutorialStep.MenuInto:
					PlatformService.Adbrix.AdbirxNewUserSession("TutoReady");
					SetOffCanvasGroup(_tutorial_Canvas, 6, CANVASGROUP_TYPE.STEP);
					// MenuInto leaves the blind as it is and brings the base info UI back.
					BF_UiManager.Instance.ShowBaseInfoUi(true);
					break;
			}
		}

		public enum CANVASGROUP_TYPE
		{
			STEP,
			MAINMENU
		}

		/// <summary>
		/// Fades the group at _index to opaque in 0.15 seconds and only then starts its looping
		/// tweens. For MAINMENU the same index selects the arrow image and transform, so the arrow
		/// arrays must be at least as long as _MainMenu_Canvas. For STEP each index maps to fixed
		/// highlight targets, and index 6 starts nothing.
		/// </summary>
		public void SetOnCanvasGroup(CanvasGroup[] _canvasG, int _index, CANVASGROUP_TYPE _type = CANVASGROUP_TYPE.STEP)
		{
			_canvasG[_index].DOFade(1, .15f)
				.OnComplete(() =>
				{
					if (_type == CANVASGROUP_TYPE.MAINMENU)
					{
						// Loops of -1 with Yoyo repeat until the SetOffCanvasGroup call for the
						// same index kills them.
						_MainMenu_ArrowImg[_index].DOFade(0.5f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
						_MainMenu_ArrowTrans[_index].DOLocalMove(new Vector3(10f,382,0), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
					}
					else
					{
						switch (_index)
						{
							case 0:
								_casting_TouchTrans.DOScale(1.3f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								break;
							case 1:
								_casting_BarImg.DOFade(0.5f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								_casting_LureActionTrans.DOScale(1.01f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								break;
							case 2:
								_fighting_ReelTrans.DOScale(1.01f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								_fighting_ReelImg.DOColor(new Color(0, 1, 0.17254902f, 1), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
								break;
							case 3:
								// Incremental looping keeps adding another -360 degrees on each
								// cycle, so the circle spins continuously instead of swinging
								// back.
								_left_Event_CirTrans.DOLocalRotate(new Vector3(0,0,-360), 0.8f, RotateMode.WorldAxisAdd).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
								_left_Event_HandTrans.DOLocalMove(new Vector3(-200, -450, 0), 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
								break;
							case 4:
								// This move runs once, while the shake and the two scale pulses
								// loop.
								_bigChance_MainTrans.DOLocalMove(new Vector3(0, -650, 0), 1f).SetLoops(1).SetEase(Ease.OutQuad);
								_bigChance_RootTrans.DOShakePosition(0.5f, 2f, 16, 20f, false, true).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								_bigChance_BallTrans.DOScale(0.85f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								_bigChance_BallEffectTrans.DOScale(1.2f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								break;
							case 5:
								_Landing_ResultImg.DOColor(new Color(0.34901962f, 1f, 0.26666668f, 1f), .8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								break;
							case 6:
								break;
							case 7:
								_MainMenu_FingerPointImg.DOFade(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								_MainMenu_FingerPointTrans.DOScale(0.9f, 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								break;
							case 8:
								_ItemslotMenu_Img.DOFade(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								_ItemslotMenu_Trans.DOScale(0.9f, 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								break;
							case 9:
								_BottomMenu_MainImg.DOFade(1f, 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								_BottomMenu_BoxImg.DOFade(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								_BottomMenu_FingerTrans.DOLocalMove(new Vector3(300, 117, 0), 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
								break;
						}
					}
				});
		}

		/// <summary>
		/// Mirror of SetOnCanvasGroup: fades the group out in 0.15 seconds, then kills the tweens
		/// on that index's targets with completion. Index 6 kills the main menu's slide tweens, and
		/// index 3 kills only the circle's tweens.
		/// </summary>
		public void SetOffCanvasGroup(CanvasGroup[] _canvasG, int _index, CANVASGROUP_TYPE _type = CANVASGROUP_TYPE.STEP)
		{
			_canvasG[_index].DOFade(0, .15f)
				.OnComplete(() =>
				{
					if (_type == CANVASGROUP_TYPE.MAINMENU)
					{
						_MainMenu_ArrowImg[_index].DOKill(true);
						_MainMenu_ArrowTrans[_index].DOKill(true);
					}
					else
					{
						switch (_index)
						{
							case 0:
								_casting_TouchTrans.DOKill(true);
								break;
							case 1:
								_casting_BarImg.DOKill(true);
								_casting_LureActionTrans.DOKill(true);
								break;
							case 2:
								_fighting_ReelTrans.DOKill(true);
								_fighting_ReelImg.DOKill(true);
								break;
							case 3:
								_left_Event_CirTrans.DOKill(true);
								break;
							case 4:
								_bigChance_MainTrans.DOKill(true);
								_bigChance_RootTrans.DOKill(true);
								_bigChance_BallTrans.DOKill(true);
								_bigChance_BallEffectTrans.DOKill(true);
								break;
							case 5:
								_Landing_ResultImg.DOKill(true);
								break;
							case 6:
								_MainMenu_Trans.DOKill(true);
								break;
							case 7:
								_MainMenu_FingerPointImg.DOKill(true);
								_MainMenu_FingerPointTrans.DOKill(true);
								break;
							case 8:
								_ItemslotMenu_Img.DOKill(true);
								_ItemslotMenu_Trans.DOKill(true);
								break;
							case 9:
								_BottomMenu_MainImg.DOKill(true);
								_BottomMenu_BoxImg.DOKill(true);
								_BottomMenu_FingerTrans.DOKill(true);
								break;
						}
					}
				});
		}

		/// <summary>
		/// Closes big-chance highlight 4, which the FightingBigChance1 line opens without closing
		/// at the end of its dialog.
		/// </summary>
		public void StopBigChanceEvent()
		{
			SetOffCanvasGroup(_tutorial_Canvas, 4, CANVASGROUP_TYPE.STEP);
		}

		public void SetFadeInBlindCanvas()
		{
			// SetUpdate(true) runs this fade on unscaled time, so it still plays while a tension
			// message has timeScale at 0.
			_blindCavas.DOFade(1, .15f).SetUpdate(true);
		}

		public void SetFadeOutBlindCanvas()
		{
			// Runs on scaled time; tension steps call this only after SetFadeOutScale has restored
			// timeScale to 1.
			_blindCavas.DOFade(0, .15f);
		}
		
		IEnumerator WaitForInputCoroutine()
		{
			// Clearing first means a click made before this wait began cannot skip the line that
			// is about to show.
			_skipClicked = false;
			yield return new WaitUntil(() => _skipClicked);
			_skipClicked = false;
		}

		public void SetFadeInScale()
		{
			// Freezes all scaled time: scaled tweens, WaitForSeconds and deltaTime-based timers
			// stop until SetFadeOutScale runs.
			Time.timeScale = 0.0f;
		}

		public void SetFadeOutScale()
		{
			Time.timeScale = 1.0f;
		}

		public void InstantiateTutorialCompletedPopup()
		{
			// Loads the reward popup prefab from Resources, parents it under the overlay canvas
			// found by name, and resets its local transform so it sits at the canvas origin at
			// unit scale.
			var go = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/0_Pool/UI/BigBass/Common/Popup_TutorialReward"));
			go.transform.SetParent(GameObject.Find("BF_Canvas_Overlay").transform);
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
	}
}
