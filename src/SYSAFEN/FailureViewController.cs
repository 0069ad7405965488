/*
 * Shows the popup that appears after a landing fails, and handles the player's ways out: close,
 * retry (for gold or after a reward video), or continue the same fight for diamonds. Construct
 * resolves the view models and singletons once, Start wires the buttons, and each Show fills the
 * popup from the current fish, its table rows and the inventory before calling base.Show. The
 * first failure while the tutorial one-time key is valid runs a scripted comment sequence instead
 * of the normal comment. That sequence leaves only Continue usable and makes it free.
 * _failPopupContinueCount survives between Show calls and limits continues to the length of the
 * fish's continueCost array until ResetPopup clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using DG.Tweening;
using BaseFrame;
using static BaseFrame.BF_Enum;
using SYSAFEN;

namespace SYSAFEN
{
    public class FailureViewController : ViewController
    {
        #region 코드 수정 :: 실패 시 조회된 낚시대로 하기 1 - 컨트롤러 클래스 선언 코드
        [SerializeField]
        private InGame_MainViewController _mainVc;
        #endregion [End]

        [SerializeField]
        private DG.Tweening.DOTweenAnimation _failPopupContinueAni;

        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private Button _retryButton;

        [SerializeField]
        private Button _retryAdButton;


        [SerializeField]
        private Button _continueButton;

        [SerializeField]
        private GameObject _fishDetailObject;

        [SerializeField]
        private Text _continuePriceText;

        [SerializeField]
        private Text _retryPriceText;

        [SerializeField]
        private Text _fishNameText;

        [SerializeField]
        private Text _continueNumText;

        [SerializeField]
        private GameObject _continueCountdownObject;

        [SerializeField]
        private Text _continueCountText;

        [SerializeField]
        private GameObject _failCommentObject;

        [SerializeField]
        private DG.Tweening.DOTweenAnimation _failCommentAni;

        [SerializeField]
        private Text _FailCommentText;

        [SerializeField]
        private Text _FailCommentDetailText;

        [SerializeField]
        private GameObject _failFishObject;

        #region TMP 폰트 Text타입으로 변경
        [SerializeField]
        private Text _failFishWeightUnit;

        [SerializeField]
        private Text _failFishLengthUnit;
        #endregion [End]

        [SerializeField]
        private GameObject _fishTypeMark;

        [SerializeField]
        private GameObject _fishSizeMark;

        [SerializeField]
        private Image _fishGradeImg;

        [SerializeField]
        private GameObject _questionFailedObj;

        [SerializeField]
        private Button _questionFailed;

        [SerializeField]
        private Button _skipBtn;

        [SerializeField]
        private GameObject _blindObj;

        [SerializeField]
        private GameObject _continueGuideObj;

        [SerializeField]
        private GameObject _retryGuideObj;

        [SerializeField]
        private GameObject _lastGuideObj;

        /// <summary>
        /// Index 0 belongs to the continue guide, 1 to the retry guide and 2 to the last guide, so
        /// this array and _tutoImgTweens each need at least three elements for the tutorial to run.
        /// </summary>
        [SerializeField]
        private Transform[] _tutoTransTweens;

        [SerializeField]
        private Image[] _tutoImgTweens;

        /// <summary>
        /// Continues already used on the current fish, kept between Show calls. ContinueAction caps
        /// it at continueCost.Length, so it stays in 0..Length; only ResetPopup sets it back to
        /// zero.
        /// </summary>
        private int _failPopupContinueCount = 0;
        /// <summary>
        /// Diamond price that ButtonContinue reads before the confirmation, so ContinueAction
        /// subtracts the same amount the dialog showed.
        /// </summary>
        private int _failContinuePrice = 0;
        /// <summary>
        /// Gold price that ButtonRetry reads before its confirmation; the parameterless RetryAction
        /// subtracts this stored value.
        /// </summary>
        private int _failRetryPrice = 0;
        /// <summary>
        /// The pooled fish shown in the popup. Close, both retry paths and continue each return it
        /// to the pool, so a later Show spawns a fresh one.
        /// </summary>
        private Transform _fishSpawndata;
        private InGameSceneController _sceneController;
        private TournamentViewModel _tournamentVm;

        private bool _firstFail;
        private bool _skipClicked;
        private bool _isRetry;


        #region Setting for MVVM
        private FightingViewModel _fightingVm;
        
        private FishViewModel _fishVm;
        private QuestViewModel _questVm;
        private InventoryViewModel _inventoryVm;
        private FishArchiveViewModel _fishArchiveVm;
        private PlayerViewModel _playerVm;

        private BF_Player _playerVc;
        private InGame_LineRender _lineVc;
        private IFsmGetter _fsmGetter;

        #endregion

        public FailureViewController()
        {
        }

        /// <summary>
        /// Set to true by both retry actions and cleared at the start of every Show, so it reports
        /// whether the last popup ended in a retry.
        /// </summary>
        public bool IsRetry
        {
            get { return _isRetry; }
            set { _isRetry = value; }
        }

        // 생성자 같음. 한번 밖에 실행 안됨
        public void Construct()
        {
            // Resolves every view model and singleton the other methods use, so it must run before
            // the first Show or button press; Show dereferences _inventoryVm, _fishVm and the
            // others without null checks.
            _firstFail = true;

      
            _fsmGetter = BF_App.Ioc.GetInstance<IFsmGetter>();
            _tournamentVm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            
            _sceneController = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
            #region MVVM 도입
            _fishVm = BF_App.Ioc.GetInstance<FishViewModel>();
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _questVm = BF_App.Ioc.GetInstance<QuestViewModel>();
            _fightingVm = BF_App.Ioc.GetInstance<FightingViewModel>();
            _fishArchiveVm = BF_App.Ioc.GetInstance<FishArchiveViewModel>();
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();

         
            _playerVc = BF_Singleton_MonoBehaviour<BF_Player>.Instance;
            _lineVc = BF_Singleton_MonoBehaviour<InGame_LineRender>.Instance;

            
            #endregion
        }

        void Start()
        {
            // The tutorial removes and re-adds the close and retry listeners, so these
            // registrations are the baseline that ButtonContinue restores after the tutorial.
            _closeButton.onClick.AddListener(ButtonClose);
            _retryButton.onClick.AddListener(ButtonRetry);
            _retryAdButton.onClick.AddListener(ButtonAdRetry);
            _continueButton.onClick.AddListener(ButtonContinue);
            _questionFailed.onClick.AddListener(ButtonQuestionMark_Failed);
            _skipBtn.onClick.AddListener(() =>
            {
                // Only raises the flag; WaitForInputCoroutine polls it to advance the tutorial
                // comments one at a time.
                _skipClicked = true;
            });

            _failCommentObject.SetActive(true);
        }

        // Show 함수 역할
        public override void Show()
        {
            // Cleared on each showing so a value left over from an earlier retry is not read as
            // the outcome of this failure.
            _isRetry = false;

            _failCommentAni.DORestartById("SlideIn");

            _retryAdButton.interactable = true;
            _retryButton.interactable = true;
            _closeButton.interactable = true;


            _questionFailedObj.SetActive(true);
            // Spends the items used in the fight before the popup checks lure and line counts
            // further down, so those counts already reflect this fight.
            _inventoryVm.ConsumeItemsInFighting(); // MVVM

            InGameSceneController.AnalyseLandingFail();

                _FailCommentText.text = string.Empty;

                #region MVVM
                // 실패 시 튜토리얼 실행, 실패코멘트 넣기
                CheckTotorialFailed();
                #endregion [End]

            _fishGradeImg.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/FishGrade/SYSAFEN_fish_Grade_{0}", (int)_fishVm.grade));
            
            // Both marks start hidden, so a fish with none of the flags shows no mark; each flag
            // below only turns a mark on.
            _fishSizeMark.SetActive(false);
            _fishTypeMark.SetActive(false);
            #region MVVM
            int img_frame_index = 0;
            int img_type_frame_index = 0;

            if (_fishVm.IsBigBass == true) // 우
            {
                img_frame_index = 2; // 리스트 번호 참조
                _fishSizeMark.gameObject.SetActive(true);
                _fishSizeMark.GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", img_frame_index));
            }

            // Checked after IsBigBass and writes the same mark, so a fish with both flags ends
            // with sprite index 3, not 2.
            if (_fishVm.IsBigFish == true)
            {
                img_frame_index = 3; // 리스트 번호 참조
                _fishSizeMark.gameObject.SetActive(true);
                _fishSizeMark.GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", img_frame_index));
            }

            // Lucky, special and boss share the type mark and run in that order, so the last true
            // flag decides the sprite; a lucky boss fish shows index 7.
            if (_fishVm.IsLuckyFish == true) // 좌
            {
                img_type_frame_index = 5;
                _fishTypeMark.SetActive(true);
                _fishTypeMark.GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", img_type_frame_index));

            }

            if (_fishVm.IsSpecialFish == true)
            {
                img_type_frame_index = 6;
                _fishTypeMark.SetActive(true);
                _fishTypeMark.GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", img_type_frame_index));
                 
            }

            if (_fishVm.IsBossFish ==true)
            {
                img_type_frame_index = 7;
                _fishTypeMark.SetActive(true);
                _fishTypeMark.GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", img_type_frame_index));

            }

            _fishDetailObject.SetActive(true);

            #endregion
            #region 단위 표시
            _failFishLengthUnit.text = BB_GlobalData.curUnitLengthFish.ToString();
            _failFishWeightUnit.text = BB_GlobalData.curUnitWeight.ToString();
            #endregion [End]

            var fishInfo = BF_Table.Instance.GetTblFishInfo(_fishVm.FishId);

            // Remaining continues are the table length minus those already used. With three costs
            // and two used, the button shows one remaining; after the third, the difference is
            // zero and the button hides.
            if (fishInfo.continueCost.Length - _failPopupContinueCount == 0 )
            {
                _continueButton.gameObject.SetActive(false);
            }
            else
            {
                _continueButton.gameObject.SetActive(true);
                int n = fishInfo.continueCost.Length - _failPopupContinueCount;
                _continueCountText.text = string.Format(BF_Localization.Instance.GetTextPopup("Popup_Continue_Counts"), n);
            }


            // Continue visibility set above can still be overridden here. Online with a lure and
            // line in stock, the retry goes through the reward video; offline, it costs gold.
            // Without a lure or line, both retries and continue hide, leaving only Close.
            if (BF_Util.CheckConnectNetwork(false) == true)
            {
                if (_inventoryVm.GetLureAmount(_inventoryVm.GetUseLure())>0 && _inventoryVm.GetLineAmount(_inventoryVm.GetUseLine())>0)
                {
                    AdSystem.Instance.TryLoadRewardVideo();
                    _retryAdButton.gameObject.SetActive(true);
                    _retryButton.gameObject.SetActive(false);
                }
                else
                {
                    _retryAdButton.gameObject.SetActive(false);
                    _retryButton.gameObject.SetActive(false);
                    _continueButton.gameObject.SetActive(false);
                }               
            }
            else
            {
                if (_inventoryVm.GetLureAmount(_inventoryVm.GetUseLure()) > 0 && _inventoryVm.GetLineAmount(_inventoryVm.GetUseLine()) > 0)
                {
                    _retryButton.gameObject.SetActive(true);
                    _retryAdButton.gameObject.SetActive(false);
                }
                else
                {
                    _retryButton.gameObject.SetActive(false);
                    _retryAdButton.gameObject.SetActive(false);
                    _continueButton.gameObject.SetActive(false);
                }
            }

            // Close always shows, and the countdown that ContinueStart turns on is hidden again,
            // so every showing starts in the button state.
            _closeButton.gameObject.SetActive(true);
            _continueCountdownObject.SetActive(false);

            #region 코드 수정 :: 연장 횟수 당 표시되는 값 다음 것으로 정상적으로 표시되도록 함
            // Only the price lookup is clamped, so it stays in range after every continue is used
            // (a length of 3 and a count of 3 reads costs[2]); the stored count keeps its value.
            int priceIndex = Mathf.Min(_failPopupContinueCount, fishInfo.continueCost.Length - 1);

            _continuePriceText.text = BF_Table.Instance.GetTblFishInfo(_fishVm.FishId).continueCost[priceIndex].ToString();
            #endregion [End]

            #region 물고기의 상태 관련 수치 항목 받아와 RetryPrive ui반영하기
            // statusType에 fish_level을 더해 tbl_fishStatus 테이블에서 수치를 읽어온다.
            var fish = BF_Table.Instance.GetTblFishInfo(_fishVm.FishId);
            // The row key is the fish's statusType plus its level; a statusType of 100 at level 3
            // reads row 103. ButtonRetry repeats the same lookup, so the shown price matches the
            // charged one.
            _retryPriceText.text = BF_Table.Instance.GetTblFishStatus(fish.statusType + _fishVm.Level).retryCost.ToString();

            #endregion
            #region 실패 물고기 생성
            _fishSpawndata = BF_PoolManager.Instance.SpawnFish(fishInfo.poolIndex, _failFishObject.transform);
            // The pooled fish is turned 90 degrees about the up axis and scaled by the table's
            // scaleFailUI to fit the popup.
            _fishSpawndata.Rotate(Vector3.up, 90f);
            _fishSpawndata.localScale = Vector3.one * fishInfo.scaleFailUI;

            var child = _fishSpawndata.GetComponent<SchoolChild>();
            if (child != null)
            {
                // Disabling the SchoolChild component stops its Unity update callbacks on this
                // copy; the null check allows fish prefabs that lack it.
                child.enabled = false;
            }

            var failFish = _fishSpawndata.GetComponent<FishController>();
            failFish.PlayAnimation(FishAnim.Swim);
            #endregion

            var renderer = _fishSpawndata.GetComponentInChildren<Renderer>();

            // A fish found in the archive for the current map shows its localized name and normal
            // colour; an unrecorded fish shows a placeholder name and a black silhouette.
            if (_fishArchiveVm.GetArchiveFish(_fishVm.FishId,BB_GlobalData.curMapId)!=null)
            {
                _fishNameText.text = BF_Localization.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _fishVm.FishId));
                renderer.material.SetColor("_Color",Color.white);
            }
            else
            {
                _fishNameText.text = "??????????";
                renderer.material.SetColor("_Color",Color.black); 
            }                       
            base.Show();
        }

        /// <summary>
        /// Picks a localized comment key from the fail type and the fish's normalized remaining HP,
        /// and records the failure cause through the matching InGameSceneController analysis call.
        /// Any fail type not handled below keeps the Fail_1 default.
        /// </summary>
        private string GetFailComment()
        {
            #region MVVM
            var comment = "Ingame_Fighting_Fail_1";
            
            // FishViewModel에 관련된 FishController Script 에서 가져온다.
            float fishHpRate = _fishVm.GetNormalizedHp();

            var failType = _fightingVm.FailType;

            if (failType == LandingType.LowTentionFail)
            {
                InGameSceneController.AnalyseLandingFailToTension();

                // Low tension: at 0.3 or less HP left (for example 0.25) the key is Fail_1; above
                // that (for example 0.5) it is Fail_6.
                comment = fishHpRate <= 0.3f ? 
                    "Ingame_Fighting_Fail_1" : "Ingame_Fighting_Fail_6";
            }
            else if (failType == LandingType.HighTentionFail)
            {
                InGameSceneController.AnalyseLandingFailToTension();

                comment = fishHpRate <= 0.3f ? 
                    "Ingame_Fighting_Fail_2" : "Ingame_Fighting_Fail_7";
            }
            else if (failType == LandingType.DistancFail)
            {
                InGameSceneController.AnalyseLandingFailToLine();

                // Distance failures split into three bands: HP of 0.8 or more gives Fail_3, 0.3 or
                // less gives Fail_5, and anything between (for example 0.5) gives Fail_2.
                comment = fishHpRate >= 0.8f ? "Ingame_Fighting_Fail_3" :
                            (fishHpRate <= 0.3f ? "Ingame_Fighting_Fail_5" : "Ingame_Fighting_Fail_2");
            }
            return BF_Localization.Instance.GetTextIngame(comment);
            #endregion
        }

        // 닫았을 때 실행 창
        public override void Hide()
        {
            base.Hide();
        }

        public void ResetPopup()
        {
            _failPopupContinueCount = 0;
        }

        #region 튜토리얼 관련 - MVVM
        /// <summary>
        /// On the tutorial path, the scripted sequence replaces the normal comment. It grants one
        /// of each equipped lure and line, and no back-button handler is registered, so Back cannot
        /// close the popup during the tutorial.
        /// </summary>
        private void CheckTotorialFailed()
        {
            // 튜토리얼 상태 확인 // 최초일 경우
            if (_playerVm.IsValidOneTimeKey(OneTimeKey.TutorialFailCompleted))
            {
                StartCoroutine(SetFailTutorialCommentCoroutine());

                _inventoryVm.AddItem(_inventoryVm.GetUseLure(), 1, ItemLearningLocation.PuchaseShop);
                _inventoryVm.AddItem(_inventoryVm.GetUseLine(), 1, ItemLearningLocation.PuchaseShop);

            }
            else
            {
                _FailCommentDetailText.text = GetFailComment();
                // The back handler registered here is removed by close, by both retries and by
                // ContinueStart, so it does not outlive the popup.
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(ButtonClose);
            }
        }

        /// <summary>
        /// Steps through five localized comments, waiting for a skip click after each of the first
        /// four. The second shows the continue guide, the third swaps it for the retry guide, the
        /// fourth hides that guide, and the fifth shows the last guide and ends without waiting.
        /// </summary>
        private IEnumerator SetFailTutorialCommentCoroutine()
        {
            // The blind stays up for the whole sequence and is removed only at the fifth comment.
            _blindObj.SetActive(true);
            var comments = new string[]
            {
                BF_Localization.Instance.GetTextIngame("Ingame_Fighting_Fail_First_1"),
                BF_Localization.Instance.GetTextIngame("Ingame_Fighting_Fail_First_2"),
                BF_Localization.Instance.GetTextIngame("Ingame_Fighting_Fail_First_3"),
                BF_Localization.Instance.GetTextIngame("Ingame_Fighting_Fail_First_4"),
                BF_Localization.Instance.GetTextIngame("Ingame_Fighting_Fail_First_5")
            };

            foreach (var comment in comments)
            {
                if (comment == comments[1])
                {
                    _continueGuideObj.SetActive(true);
                    _tutoImgTweens[0]
                        .DOColor(new Color(1f, 1f, 1f, 150f / 255f), 0.3f)
                        .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
                    _tutoTransTweens[0]
                        .DOLocalMove(new Vector3(260, -100, 0), 1.0f, false)
                        .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
                }

                if (comment == comments[2])
                {
                    _continueGuideObj.SetActive(false);
                    // DOKill with complete set to true finishes the looping tweens before killing
                    // them, so the guide images do not stay at a midpoint.
                    _tutoImgTweens[0].DOKill(true);
                    _tutoTransTweens[0].DOKill(true);

                    _retryGuideObj.SetActive(true);
                    _tutoImgTweens[1]
                        .DOColor(new Color(1f, 1f, 1f, 150f / 255f), 0.3f)
                        .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
                    _tutoTransTweens[1]
                        .DOLocalMove(new Vector3(260, -220, 0), 1.0f, false)
                        .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
                }

                if (comment == comments[3])
                {
                    _retryGuideObj.SetActive(false);
                    _tutoImgTweens[1].DOKill(true);
                    _tutoTransTweens[1].DOKill(true);
                }

                if (comment == comments[4])
                {
                    _lastGuideObj.SetActive(true);
                    _tutoImgTweens[2]
                        .DOColor(new Color(1f, 1f, 1f, 100f / 255f), 0.2f)
                        .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
                    _tutoTransTweens[2]
                        .DOScale(0.8f, 0.5f)
                        .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);

                    _blindObj.SetActive(false);
                    // Removing these listeners leaves Continue as the only working button.
                    // ButtonContinue adds them back on the tutorial path.
                    _closeButton.onClick.RemoveListener(ButtonClose);
                    _retryButton.onClick.RemoveListener(ButtonRetry);
                    _retryAdButton.onClick.RemoveListener(ButtonAdRetry);
                    _FailCommentDetailText.text = comment;
                    yield break;
                }
                _FailCommentDetailText.text = comment;

                yield return StartCoroutine(WaitForInputCoroutine());
            }
        }

        /// <summary>
        /// The flag is cleared before waiting, so a click from earlier cannot skip this step. It is
        /// cleared again afterward so the next wait also needs a fresh click.
        /// </summary>
        private IEnumerator WaitForInputCoroutine()
        {
            _skipClicked = false;
            yield return new WaitUntil(() => _skipClicked);
            _skipClicked = false;
        }
        #endregion

        #region Button Functions - MVVM
        private void ButtonRetry()
        {
            #region 코드 수정 :: 다시 낚시하기 하기 전 확인 대화창 띄우기
            BF_Sound.Instance.PlayEffect("FX_UI_Button");

            var fish = BF_Table.Instance.GetTblFishInfo(_fishVm.FishId);
            // The same table lookup as in Show; the stored value is what the parameterless
            // RetryAction subtracts after confirmation.
            _failRetryPrice = BF_Table.Instance.GetTblFishStatus(fish.statusType + _fishVm.Level).retryCost;

            #region 코드 수정 :: 골드가 부족할 경우 경고 알림 생성 및 출력하기
            // 재도전에 필요한 비용 > 현재 보유한 골드 
            if (_failRetryPrice > _playerVm.Gold.Value)
            {
                var noticeMsg = BF_Localization.Instance.GetTextPopup("Popup_Gold_Insufficiency_Warn");
                var title = BF_Localization.Instance.GetTextCommon("Common_Notify_L");

                BF_PopupManager.Instance.OpenNotice(ePopupType.Notice1, title, noticeMsg);
            }
            else
            {
                BF_PopupManager.Instance.OpenNoticePrice(
                ePriceType.Gold,
                price: _failRetryPrice,
                title: BF_Localization.Instance.GetTextCommon("Common_Title_Retry_L"),
                noticeMsg: BF_Localization.Instance.GetTextPopup("Popup_Retry_Confirm"),
                yesAction: RetryAction,
                blind: true
                );
            }
            #endregion

            #endregion

        }

        private void ButtonAdRetry()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            // The ad retry charges no gold; the reward callback runs the retry directly.
            AdSystem.Instance.ShowRewardVideo(RetryAction);
        }        

        private void ButtonContinue()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");

            // The price is read at the current continue count. The button shows only while a
            // continue is left, so that count is inside the cost array's range.
            _failContinuePrice = BF_Table.Instance.GetTblFishInfo(_fishVm.FishId).continueCost[_failPopupContinueCount];

            #region MVVM
            // 튜토리얼 체크 관련
            if (_playerVm.IsValidOneTimeKey(OneTimeKey.TutorialFailCompleted))
            {
                // The tutorial continue skips the diamond check and confirmation. It stops the
                // last guide, restores the listeners removed by the tutorial sequence, and
                // continues at once; ContinueAction then spends the one-time key instead of
                // diamonds.
                _lastGuideObj.SetActive(false);
                _tutoImgTweens[2].DOKill(true);
                _tutoTransTweens[2].DOKill(true);

                _closeButton.onClick.AddListener(ButtonClose);
                _retryButton.onClick.AddListener(ButtonRetry);
                _retryAdButton.onClick.AddListener(ButtonAdRetry);
                ContinueAction();
                

            }
            else if( _playerVm.IsEnoughDiamond(_failContinuePrice) )
            {
                BF_PopupManager.Instance.OpenNoticePrice(
                    ePriceType.Diamond,
                    price: _failContinuePrice,
                    title: BF_Localization.Instance.GetTextCommon("Common_Title_Continue_L"),
                    noticeMsg: BF_Localization.Instance.GetTextPopup("Popup_Continue"),
                    yesAction: ContinueAction,
                    blind: true
                    );
               

            }
            else
            {
                var noticeMsg = BF_Localization.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Warn");
                var title = BF_Localization.Instance.GetTextCommon("Common_Notify_L");

                BF_PopupManager.Instance.OpenNotice(ePopupType.Notice1, title, noticeMsg);
            }

            #endregion
        }


        public void ButtonQuestionMark_Failed()
        {
            // Opens the help popup for the failure screen, using the Failed content key.
            QuestuonMark_Ui uiQuestionFailedPopup = UiNavigation.PushContentPopup<QuestuonMark_Ui>("Questionmark_Ui", QuestuonMark_Ui.QuestionMark_Contents.Failed.ToString());

            uiQuestionFailedPopup.Show();
        }

        #region Button - Close
        /// <summary>
        /// Ends the fishing attempt entirely: returns the displayed fish to the pool, resets the
        /// main view's state and game, hides the popup and removes the back handler registered in
        /// CheckTotorialFailed.
        /// </summary>
        private void ButtonClose()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            BF_PoolManager.Instance.DespawnFish(_fishSpawndata);
            _mainVc.SetDefault();
            _mainVc.ResetGame();

            Hide();
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonClose);

        #endregion
        }

        /// <summary>
        /// The overload with parameters ignores its arguments. It does the same retry steps as the
        /// parameterless one, but without subtracting gold, and it also reports a retention event
        /// for the ad retry.
        /// </summary>
        private void RetryAction(string t = null, int temp = 0)
        {

            _isRetry = true;

            BF_PoolManager.Instance.DespawnFish(_fishSpawndata);

            _questVm.AddProgressByFunction(BB_GlobalData.curMapId, QuestConditionType.FuncRetry);
            _mainVc.SetDefault(); // 초기화

            Hide();
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonClose);
            BaseFrame.PlatformService.Adbrix.AdbrixRetention("ADretry");
            // RetryGame runs after SetDefault and Hide, so the new attempt starts from reset
            // main-view state with the popup closed.
            _mainVc.RetryGame();
        }

        /// <summary>
        /// The gold retry subtracts the price stored by ButtonRetry, counts the retry toward
        /// quests, resets the main view and starts the fight again.
        /// </summary>
        private void RetryAction()
        {
            _isRetry = true;

            BF_PoolManager.Instance.DespawnFish(_fishSpawndata);
            _playerVm.SubGold(_failRetryPrice);
            
            _questVm.AddProgressByFunction(BB_GlobalData.curMapId, QuestConditionType.FuncRetry);
            _mainVc.SetDefault(); // 초기화

            Hide();
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonClose);
            _mainVc.RetryGame();
        }

        #region 여기서부터 이어서 계속
        /// <summary>
        /// Pays for the continue (the tutorial key on first use, otherwise diamonds), removes the
        /// displayed fish, counts the continue and starts the countdown coroutine that resumes the
        /// fight.
        /// </summary>
        private void ContinueAction()
        {
            #region 코드 수정 :: _failPopupContinueCount 오류 해결
            _failCommentAni.DORestartById("SlideOut");
            _questionFailedObj.SetActive(false);
            

            if (_playerVm.IsValidOneTimeKey(OneTimeKey.TutorialFailCompleted))
            {
                // Invalidating the key here makes the tutorial free continue happen only once.
                // Later failures take the normal comment path and pay diamonds.
                _playerVm.SetInvalidOneTimeKey(OneTimeKey.TutorialFailCompleted);
            }
            else
            {
                _playerVm.SubDiamond(_failContinuePrice);
            }

            BF_PoolManager.Instance.DespawnFish(_fishSpawndata);
            _failPopupContinueCount += 1;


            // Caps the count at the array length. With three costs, a third continue leaves the
            // count at 3, and Show then hides the Continue button.
            if (_failPopupContinueCount >= BF_Table.Instance.GetTblFishInfo(_fishVm.FishId).continueCost.Length)
            {
                _failPopupContinueCount = BF_Table.Instance.GetTblFishInfo(_fishVm.FishId).continueCost.Length;
            }
            #endregion [End]

            _questVm.AddProgressByFunction(BB_GlobalData.curMapId, QuestConditionType.FuncContinue);

            StartCoroutine(ContinueStart());

        }

        /// <summary>
        /// Hides every button and the fish details, shows the countdown, then after three seconds
        /// spends one lure and one line and returns the player, camera and line to the fighting
        /// state before handing control back to the main view.
        /// </summary>
        private IEnumerator ContinueStart()
        {
            _fishDetailObject.SetActive(false);
            _continueButton.gameObject.SetActive(false);
            _retryButton.gameObject.SetActive(false);
            _retryAdButton.gameObject.SetActive(false);
            _closeButton.gameObject.SetActive(false);
            _continueCountdownObject.SetActive(true);


            SlidePopupViewController slidePopupVc = SlidePopupViewController.Spawn();
            // If the daily quest check reports an update, the daily-quest-complete slide message
            // is removed before the slide popup shows.
            if (_questVm.CheckForDailyQuestUpdate())
            {
                slidePopupVc.RemoveMessage(SlideNotification.DailyQuestComplete);
            }

            slidePopupVc.Show();

            int timeCount = 0;

            // Removes the back handler so Back cannot close the popup while the countdown runs.
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonClose);

            // timeCount goes from 1 to 3, so the text reads 3, 2, 1, one second each, with the
            // count animation restarted on every tick.
            while (timeCount < 3)
            {
                timeCount++;
                _continueNumText.text = (4 - timeCount).ToString();
                _failPopupContinueAni.DORestart();
                yield return new WaitForSeconds(1.0f);
            }

            // One lure and one line are spent only after the countdown finishes, just before the
            // fight resumes.
            _inventoryVm.SubItemLureCount();
            _inventoryVm.SubItemLineCount();

            ProcessQuest();

            _playerVc.PlayAnimation(PlayerAnim.HookLoop);
            BF_Singleton_MonoBehaviour<BF_Camera>.Instance.ChangeAnimation(CameraAnimationState.CastingIdle, true);
            _lineVc.ResetLine(eLineStatusType.Fighting);
            _lineVc.ShowLine(true);
            _mainVc.ContinueGame();
            // Local player data is saved after the continue, so the diamonds or tutorial key spent
            // and the items used are stored.
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

        }

        // 쓸데없이 많아서 합침
        private void ProcessQuest()
        {
            // During a tournament, items used in a continue add no quest progress.
            if (_tournamentVm.IsPlaying())
                return;

            _questVm.AddProgressbyItem(BB_GlobalData.curMapId, _inventoryVm.GetUseLure());
            _questVm.AddProgressbyItem(BB_GlobalData.curMapId, _inventoryVm.GetUseLine());
            
            // Each capsule counts only when its use flag is set; the worn capsule of that kind is
            // the item credited.
            if(_inventoryVm.GetUseAttackCapsule() == true)
            {
                _questVm.AddProgressbyItem(BB_GlobalData.curMapId,_inventoryVm.GetWearAttackCapsule());
            }
            
            if(_inventoryVm.GetUseExpCapsule() == true)
            {
                _questVm.AddProgressbyItem(BB_GlobalData.curMapId,_inventoryVm.GetWearExpCapsule());
            }
            
            if(_inventoryVm.GetUseSpeedCapsule() == true)
            {
                _questVm.AddProgressbyItem(BB_GlobalData.curMapId, _inventoryVm.GetWearSpeedCapsule());
            }
        }
        #endregion [end] 이어가기 하단 처리
        #endregion
    }
}
