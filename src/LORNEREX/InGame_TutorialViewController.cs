/*
 * Shows a tutorial dialog for a given step, pages through its localized lines one tap of the skip
 * button at a time, and fades highlight overlays in and out as particular lines appear. OpenDialog
 * fetches the lines from InGame_TutorialViewModel and shows the first one. In modal mode it also
 * starts WaitForCompleteCoroutine, and callers get that coroutine's handle from WaitForComplete so
 * they can yield until the step is done. Between lines the coroutine waits on
 * WaitForInputCoroutine, which watches the _skipClicked flag set by the button listener.
 * SetOnCanvasGroup and SetOffCanvasGroup fade a group and then start or kill the looping attention
 * tweens on the elements tied to its index.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EVVONEX;

namespace LORNEREX
{
	public class InGame_TutorialViewController : BF_ViewController
	{
		[SerializeField]
		private DOTweenAnimation            _slideTween;

		/// <summary>
		/// Step highlight overlays, indexed 0 to 9 by the step switch in WaitForCompleteCoroutine
		/// and by the cases in SetOnCanvasGroup and SetOffCanvasGroup.
		/// </summary>
		[SerializeField]
		private CanvasGroup[]				_tutorial_Canvas;
		
		[Header("Casting")]
		[SerializeField]
		private Transform					_casting_TouchTrans;
		[SerializeField]
		private Image						_casting_BarImg;
		[SerializeField]
		private Transform					_casting_LureActionTrans;
		
		[Header("Fighting")]
		[SerializeField]
		private Transform					_fighting_ReelTrans;
		[SerializeField]
		private Image						_fighting_ReelImg;
		[SerializeField]
		private Transform					_left_Event_CirTrans;
		[SerializeField]
		private Transform					_left_Event_HandTrans;
		[SerializeField]
		private Transform					_bigChance_MainTrans;
		[SerializeField]
		private Transform					_bigChance_RootTrans;
		[SerializeField]
		private Transform					_bigChance_BallTrans;
		[SerializeField]
		private Transform					_bigChance_BallEffectTrans;

		[Header("Landing")]
		[SerializeField]
		private Image						_Landing_ResultImg;

		[Header("MenuInfo")]
		[SerializeField]
		private Transform					_MainMenu_Trans;
		[SerializeField]
		private Transform					_MainMenu_FingerPointTrans;
		[SerializeField]
		private Image						_MainMenu_FingerPointImg;
		/// <summary>
		/// Main menu overlays indexed 0 to 6; _MainMenu_ArrowTrans and _MainMenu_ArrowImg are read
		/// at the same index, so they need at least as many entries as are used here.
		/// </summary>
		[SerializeField]
		private CanvasGroup[]				_MainMenu_Canvas;
		[SerializeField]
		private Transform[]					_MainMenu_ArrowTrans;
		[SerializeField]
		private Image[]						_MainMenu_ArrowImg;
		[SerializeField]
		private Transform					_ItemslotMenu_Trans;
		[SerializeField]
		private Image						_ItemslotMenu_Img;
		[SerializeField]
		private Image						_BottomMenu_MainImg;
		[SerializeField]
		private Image						_BottomMenu_BoxImg;
		[SerializeField]
		private Transform					_BottomMenu_FingerTrans;
		
		[Header("Message")]
		[SerializeField]
		private Text _message;
		
		[SerializeField]
		private Button _skipButton;

		/// <summary>
		/// Set by the skip button and consumed by WaitForInputCoroutine, which clears it before and
		/// after each wait.
		/// </summary>
		private bool _skipClicked = false;

		/// <summary>
		/// Holds the modalStyle argument of the last OpenDialog call; read when the fade-in ends to
		/// decide whether the dialog takes touches.
		/// </summary>
		private bool _modelStyle = false;
		private InGame_TutorialViewModel _viewModel;
		
		/// <summary>
		/// Handle of the modal paging coroutine; replaced only when OpenDialog runs in modal mode
		/// for a step that has text.
		/// </summary>
		private Coroutine _waitCompleteCoroutine = null;

		protected override void Awake()
		{
			base.Awake();
			
			_viewModel = new InGame_TutorialViewModel();
			
			_skipButton.onClick.AddListener(() =>
			{
				_skipClicked = true;
			});
		}

		protected override void OnFadeInComplete()
		{
			base.OnFadeInComplete();
			// A modal dialog blocks raycasts so taps can't reach the game underneath; a non-modal
			// one lets them pass through.
			_canvasGroup.blocksRaycasts = _modelStyle;
		}

		public void OpenDialog(TutorialStep step, bool modalStyle = true)
		{
			Debug.LogFormat("[Tutorial] Open : {0}", step);
			
			_modelStyle = modalStyle;

			string[] messageArray = _viewModel.GetDialogTexts(step);
			// A step with no text keys shows nothing and leaves _waitCompleteCoroutine as it was,
			// so WaitForComplete may then return null or an earlier handle.
			if (messageArray.Length == 0)
			{
				return;
			}

			// A non-modal dialog stays on this first line until CloseDialog is called from
			// outside.
			_message.text = messageArray[0];

			Show();
			
			_slideTween.DORestartById("SlideIn");

			if (modalStyle)
			{
				_waitCompleteCoroutine = StartCoroutine(WaitForCompleteCoroutine(step));
			}
		}

		public void CloseDialog()
		{
			_slideTween.DORestartById("SlideOut");
			Hide();
		}

		/// <summary>
		/// Callers yield on this handle to wait until the modal step has paged through all its
		/// lines and closed.
		/// </summary>
		public Coroutine WaitForComplete()
		{
			return _waitCompleteCoroutine;
		}

		private IEnumerator WaitForCompleteCoroutine(TutorialStep step)
		{
			// Texts come back in key order, and the index checks below rely on that order; for
			// example, Ready has five keys, so texts[4] is its last line.
			string[] texts = _viewModel.GetDialogTexts(step);
			if (texts.Length == 0)
			{
				yield break;
			}

			_slideTween.DORestartById("SlideIn");
			foreach (string text in texts)
			{
				// Highlights are chosen by comparing the current line's text with the text at a
				// fixed index, so two identical localized lines would both fire the same overlay
				// change. Example: for FightingHook, the fifth line fades in overlay 2, which
				// stays on until the step ends.
				switch(step){
					case TutorialStep.Ready:
						if(text.Equals(texts[4])) {
							SetOnCanvasGroup(_tutorial_Canvas, 0);
						} break;
					case TutorialStep.LureAction:
						if(text.Equals(texts[1])) {
							SetOnCanvasGroup(_tutorial_Canvas, 1);
						} break;
					case TutorialStep.TensionHight: break;
					case TutorialStep.TensionLow: break;
					case TutorialStep.FightingHook:
						if(text.Equals(texts[4])) {
							SetOnCanvasGroup(_tutorial_Canvas, 2);
						} break;
					case TutorialStep.FightingDirectionEvent:
						if(text.Equals(texts[2])) {
							SetOnCanvasGroup(_tutorial_Canvas, 3);
						} break;
					case TutorialStep.FightingBigChance1: break;
					case TutorialStep.FightingBigChance2:
						// FightingBigChance2 has one line, so overlay 4 goes on for it; it is not
						// turned off after the loop and is cleared by StopBigChanceEvent instead.
						SetOnCanvasGroup(_tutorial_Canvas, 4);
						break;
					case TutorialStep.FightingBigChance3: break;
					case TutorialStep.Landing:
						if(text.Equals(texts[1])) {
							SetOnCanvasGroup(_tutorial_Canvas, 5);
						} break;
					case TutorialStep.MenuInto:
						if(text.Equals(texts[0])) {
							SetOnCanvasGroup(_tutorial_Canvas, 6);
						}
						if(text.Equals(texts[1])) {
							SetOnCanvasGroup(_tutorial_Canvas, 7);
						}
						if(text.Equals(texts[2])) {
							SetOffCanvasGroup(_tutorial_Canvas, 7);
							// Slides the main menu 370 units right for the menu tour; the move at
							// texts[10] slides it back by the same amount, so the two must stay
							// paired.
							_MainMenu_Trans.DOLocalMoveX(370, 0.3f).SetRelative().SetLoops(1).SetEase(Ease.Unset);
						}
						if(text.Equals(texts[3])) {
							SetOnCanvasGroup(_MainMenu_Canvas, 0, CANVASGROUP_TYPE.MAINMENU);
						}
						if(text.Equals(texts[4])) {
							SetOffCanvasGroup(_MainMenu_Canvas, 0, CANVASGROUP_TYPE.MAINMENU);
							SetOnCanvasGroup(_MainMenu_Canvas, 1, CANVASGROUP_TYPE.MAINMENU);
						}
						if(text.Equals(texts[5])) {
							SetOffCanvasGroup(_MainMenu_Canvas, 1, CANVASGROUP_TYPE.MAINMENU);
							SetOnCanvasGroup(_MainMenu_Canvas, 2, CANVASGROUP_TYPE.MAINMENU);
						}
						if(text.Equals(texts[6])) {
							SetOffCanvasGroup(_MainMenu_Canvas, 2, CANVASGROUP_TYPE.MAINMENU);
							SetOnCanvasGroup(_MainMenu_Canvas, 3, CANVASGROUP_TYPE.MAINMENU);
						}
						if(text.Equals(texts[7])) {
							SetOffCanvasGroup(_MainMenu_Canvas, 3, CANVASGROUP_TYPE.MAINMENU);
							SetOnCanvasGroup(_MainMenu_Canvas, 4, CANVASGROUP_TYPE.MAINMENU);
						}
						if(text.Equals(texts[8])) {
							SetOffCanvasGroup(_MainMenu_Canvas, 4, CANVASGROUP_TYPE.MAINMENU);
							SetOnCanvasGroup(_MainMenu_Canvas, 5, CANVASGROUP_TYPE.MAINMENU);
						}
						if(text.Equals(texts[9])) {
							SetOffCanvasGroup(_MainMenu_Canvas, 5, CANVASGROUP_TYPE.MAINMENU);
							SetOnCanvasGroup(_MainMenu_Canvas, 6, CANVASGROUP_TYPE.MAINMENU);
						}
						if(text.Equals(texts[10])) {
							SetOffCanvasGroup(_MainMenu_Canvas, 6, CANVASGROUP_TYPE.MAINMENU);
							_MainMenu_Trans.DOLocalMoveX(-370, 0.3f).SetRelative().SetLoops(1).SetEase(Ease.Unset);
							SetOnCanvasGroup(_tutorial_Canvas, 8);
						}
						// The lines at indexes 11, 14 and 16 change no overlay and only show their
						// text.
						if(text.Equals(texts[12])) {
							SetOffCanvasGroup(_tutorial_Canvas, 8);
						}
						if(text.Equals(texts[13])) {
							SetOnCanvasGroup(_tutorial_Canvas, 9);
						}
						if(text.Equals(texts[15])) {
							SetOffCanvasGroup(_tutorial_Canvas, 9);
						}
						break;
					default:
						break;
				}
				// The overlay change is issued before the text is shown and the tap awaited, so
				// the highlight fades in together with its line.
				_message.text = text;
				yield return StartCoroutine(WaitForInputCoroutine());
			}

			// After the last tap the dialog slides out and the step's overlay is faded off;
			// MenuInto also turns the base info UI back on.
			CloseDialog();

			switch(step){
				case TutorialStep.Ready:
					SetOffCanvasGroup(_tutorial_Canvas, 0);
					break;
				case TutorialStep.LureAction:
					SetOffCanvasGroup(_tutorial_Canvas, 1);
					break;
				case TutorialStep.TensionHight: break;
				case TutorialStep.TensionLow: break;
				case TutorialStep.FightingHook:
					SetOffCanvasGroup(_tutorial_Canvas, 2);
					break;
				case TutorialStep.FightingDirectionEvent:
					SetOffCanvasGroup(_tutorial_Canvas, 3);
					break;
				case TutorialStep.FightingBigChance1: break;
				case TutorialStep.FightingBigChance2: break;
				case TutorialStep.FightingBigChance3: break;
				case TutorialStep.Landing:
					SetOffCanvasGroup(_tutorial_Canvas, 5);
					break;
				case TutorialStep.MenuInto:
					SetOffCanvasGroup(_tutorial_Canvas, 6);
					BF_UiManager.Instance.ShowBaseInfoUi(true);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Fades the group at _index to full opacity over 0.15 s and, once it is visible, starts
		/// infinite Yoyo loops on that index's elements. MAINMENU uses the arrow arrays at the same
		/// index, while STEP picks elements by case; overlay 6 gets no loop. The loops run until
		/// SetOffCanvasGroup kills them.
		/// </summary>
		public void SetOnCanvasGroup(CanvasGroup[] _canvasG, int _index, CANVASGROUP_TYPE _type = CANVASGROUP_TYPE.STEP){
			_canvasG[_index].DOFade(1f, 0.15f).OnComplete(() => {
				if(_type == CANVASGROUP_TYPE.MAINMENU) {
					_MainMenu_ArrowImg[_index].DOFade(0.5f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
					// Moves to an absolute local position, so every arrow bounces toward the same
					// point (10, 382).
					_MainMenu_ArrowTrans[_index].DOLocalMove(new Vector3(10f, 382f, 0f), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
				} else {
					switch(_index) {
						case 0:
							_casting_TouchTrans.DOScale(1.3f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
							break;
						case 1:
							_casting_BarImg.DOFade(0.5f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
							_casting_LureActionTrans.DOScale(1.01f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
							break;
						case 2:
							_fighting_ReelTrans.DOScale(1.01f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
							_fighting_ReelImg.DOColor(new Color(0f, 1f, 0.17254902f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
							break;
						case 3:
							// Incremental loops add another -360 degrees each cycle, so the circle
							// keeps spinning instead of swinging back.
							_left_Event_CirTrans.DOLocalRotate(new Vector3(0f, 0f,-360f), 0.8f, RotateMode.WorldAxisAdd).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
							_left_Event_HandTrans.DOLocalMove(new Vector3(-200f, -450f, 0f), 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
							break;
						case 4:
							// A single slide into place rather than a loop.
							_bigChance_MainTrans.DOLocalMove(new Vector3(0f, -650f, 0f), 1f).SetLoops(1).SetEase(Ease.OutQuad);
							_bigChance_RootTrans.DOShakePosition(0.5f, 2f, 16, 20f, false, true).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
							_bigChance_BallTrans.DOScale(0.85f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
							_bigChance_BallEffectTrans.DOScale(1.2f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
							break;
						case 5:
							_Landing_ResultImg.DOColor(new Color(0.34901960784313726f, 1f, 0.26666666666666666f, 1f), 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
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
							_BottomMenu_FingerTrans.DOLocalMove(new Vector3(300, 117f, 0), 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
							break;
	
						default:
							break;
					}
				}
			});
		}

		/// <summary>
		/// Fades the group out over 0.15 s, then kills the tweens on the elements that
		/// SetOnCanvasGroup animated for that index. Because the kill waits for the fade to finish,
		/// the loops keep playing while the overlay fades.
		/// </summary>
		public void SetOffCanvasGroup(CanvasGroup[] _canvasG, int _index, CANVASGROUP_TYPE _type = CANVASGROUP_TYPE.STEP){
			_canvasG[_index].DOFade(0f, 0.15f).OnComplete(() => {
				if(_type == CANVASGROUP_TYPE.MAINMENU) {
					_MainMenu_ArrowImg[_index].DOKill(true);
					_MainMenu_ArrowTrans[_index].DOKill(true);
				} else {
					switch(_index) {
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
							// Overlay 6 starts no loop, but this kills any tween on the menu
							// transform, such as the 370-unit slide if it is still running.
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
	
						default:
							break;
					}
				}
			});
		}

		/// <summary>
		/// Ends the big chance highlight that FightingBigChance2 leaves on.
		/// </summary>
		public void StopBigChanceEvent() {
			SetOffCanvasGroup(_tutorial_Canvas, 4);
		}
		
		private IEnumerator WaitForInputCoroutine()
		{
			// Clearing first drops a tap made before this line appeared, so that tap can't skip
			// the line before it is read.
			_skipClicked = false;
			yield return new WaitUntil(() => _skipClicked);
			
			// Cleared again so the same tap isn't counted by the next wait.
			_skipClicked = false;
		}

		/// <summary>
		/// Chooses which array and which per-index animations SetOnCanvasGroup and
		/// SetOffCanvasGroup use.
		/// </summary>
		public enum CANVASGROUP_TYPE{
			STEP,
			MAINMENU,
		}
	}
}
