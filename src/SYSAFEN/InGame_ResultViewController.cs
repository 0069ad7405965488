/*
 * Runs the result screen after a fish is landed, from the reveal animation through the keep, sell
 * or release choice and back to the ready state. Show hides every panel and restarts the frame
 * tween. When _landingGroupFrame2Ani completes, the name and units are filled and
 * StartGroupUpAnimation counts weight, length and experience up. FinishDirection then sets the
 * marks, records the catch and shows the choice buttons. Each choice coroutine pays out, doubled
 * when a reward video was watched, and ends in FinishProcess, which saves and moves the state
 * machine to Ready. Construct must run before Show, because it resolves every view model.
 */
using System.Collections;
using System.Collections.Generic;
using SYSAFEN;
using BaseFrame;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace SYSAFEN
{
    /// <summary>
    /// Fields under SerializeField are assigned in the Unity inspector. The other fields are filled
    /// by Construct or set as the result sequence runs.
    /// </summary>
    public class InGame_ResultViewController : ViewController
    {
        #region SerializeField

        // 유저 버튼 부분
        [SerializeField] private Button _containButton;
        [SerializeField] private Button _sellButton;
        [SerializeField] private Button _releaseButton;
        [SerializeField] private Button _skipButton;
        [SerializeField] private Button _luckeyButton;
        [SerializeField] private Button _fishTouchButton;

        // 웨이팅 중 애니메이션
        [SerializeField] private DOTweenAnimation _landingGroupFrame1Ani;
        [SerializeField] private DOTweenAnimation _landingGroupFrame2Ani;
        [SerializeField] private DOTweenAnimation _landingGroupMarkAni1;
        [SerializeField] private RawImage _landingGroupMarkImage1;

        [SerializeField] private DOTweenAnimation _landingGroupMarkAni2;
        [SerializeField] private RawImage _landingGroupMarkImage2;

        [SerializeField] private DOTweenAnimation _landingGroupMarkAni3;
        [SerializeField] private RawImage _landingGroupMarkImage3;

        [SerializeField] private DOTweenAnimation _landingGroupMarkAni4;
        [SerializeField] private RawImage _landingGroupMarkImage4;

        [SerializeField] private DOTweenAnimation _landingGroupLuckyFishBoxAni;
        [SerializeField] private DOTweenAnimation _landingGroupGradeMarkAni;
        [SerializeField] private Image _landingGroupGradeMarkImg;

        [SerializeField] private Text _fishNameText;

        // 획득 정보
        [SerializeField] private GameObject _weightInfoObject;
        [SerializeField] private Text _weightInfoText;
        [SerializeField] private Text _weightInfoUnitText;

        [SerializeField] private GameObject _lengthInfoObject;
        [SerializeField] private Text _lengthInfoText;
        [SerializeField] private Text _lengthInfoUnitText;

        [SerializeField] private GameObject _coinInfoObject;
        [SerializeField] private Text _coinInfoText;
        [SerializeField] private Text _coinInfoBonusText;

        [SerializeField] private GameObject _expInfoObject;
        [SerializeField] private Text _expInfoText;
        [SerializeField] private Text _expInfoBonusText;

        // 랭커 기록
        [SerializeField] private GameObject _worldBestInfoGroupObject;
        [SerializeField] private RawImage _worldBestInfoPlayerCountry;
        [SerializeField] private Text _worldBestInfoPlayerText;
        [SerializeField] private Text _worldBestInfoWeightText;
        [SerializeField] private Text _worldBestInfoUnitText;

        // 경험치 바
        [SerializeField] private GameObject _expInfoGaugeObject;
        [SerializeField] private Text _expInfoGaugeLevelText;
        [SerializeField] private Image _expInfoGaugeValueImage;
        [SerializeField] private Text _expPercentRate;
        [SerializeField] private Text _coniPercentRate;
        [SerializeField] private GameObject _bestfish;

        // 광고 보상
        [SerializeField] private GameObject _adRewardObj;
        [SerializeField] private Button _adRewardBtn;
        [SerializeField] private Text _adRewardText;
        [SerializeField] private GameObject _adImageObj;

        #endregion

        /// <summary>
        /// Filled by Construct from BF_App.Ioc or InGameSceneController.Ioc and read by nearly
        /// every method below.
        /// </summary>
        private FishViewModel _fishVm;
        private TournamentViewModel _tournamentVm;
        private QuestViewModel _questVm;
        private PlayerViewModel _playerVm;
        private InventoryViewModel _inventoryVm;
        private AquariumViewModel _aquariumVm;
        private FishArchiveViewModel _fishArchiveVm;
        private StageViewModel _stageVm;
        private PlayStateViewModel _playStateVm;
        private InGameSceneController _sceneController;
        private BF_Player _playerVc;
        private InGame_MainViewController _mainVc;
        /// <summary>
        /// Handle to the running StartGroupUpAnimation coroutine, kept so that OnClickSkip can stop
        /// the count-up partway.
        /// </summary>
        private Coroutine landingUpAniPlay;
        private IFsmGetter _fsmGetter;

        public System.Action resetEvent;

        // 콜백 함수들~
        // 광고 출력 후에~ 쓰는 변수들.
        private System.Action continueEvent;
        private System.Action retryEvent;
        private bool isContain;
        /// <summary>
        /// Written by SetFishMark as 0, 2 for a big bass or 3 for a big fish. It is read when the
        /// catch is stored in the archive or the aquarium, so SetFishMark must run before either
        /// store.
        /// </summary>
        private int fishSizeMark;
        /// <summary>
        /// Written by SetFishMark as 0, 5 for lucky, 6 for special or 7 for boss, and the last
        /// matching check wins. It is stored with the catch alongside fishSizeMark.
        /// </summary>
        private int fishTypeMark;
        /// <summary>
        /// Becomes true once a reward video finishes during this result, and CheckRewardVideo then
        /// doubles the payout. Show clears it for each new result.
        /// </summary>
        private bool isAdReward;
        private FishShoalController _fishShoalController;

        //전면광고관련
        private int _landingCountForAdMob;

        #region Construct/Start/Show

        /// <summary>
        /// Resolves scene-level controllers from InGameSceneController.Ioc and shared view models
        /// from BF_App.Ioc. Nothing else assigns these fields, so this must run before the view is
        /// shown or any button is tapped.
        /// </summary>
        public void Construct()
        {
            _sceneController = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
            _fishVm = BF_App.Ioc.GetInstance<FishViewModel>();
            _tournamentVm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            _questVm = BF_App.Ioc.GetInstance<QuestViewModel>();
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _aquariumVm = BF_App.Ioc.GetInstance<AquariumViewModel>();
            _fishArchiveVm = BF_App.Ioc.GetInstance<FishArchiveViewModel>();
            _stageVm = BF_App.Ioc.GetInstance<StageViewModel>();
            _playStateVm = BF_App.Ioc.GetInstance<PlayStateViewModel>();
            _playerVc = BF_Singleton_MonoBehaviour<BF_Player>.Instance;
            _fishShoalController = InGameSceneController.Ioc.GetInstance<FishShoalController>();
            _fsmGetter = BF_App.Ioc.GetInstance<IFsmGetter>();
            _mainVc = InGameSceneController.Ioc.GetInstance<InGame_MainViewController>();
        }


        /// <summary>
        /// Wires the buttons once. Keep, sell and release run as coroutines on this component so
        /// they can wait on popups and the level-up popup. Completion of the second frame tween
        /// starts the result sequence.
        /// </summary>
        private void Start()
        {
            _containButton.onClick.AddListener(() => StartCoroutine(OnClickContain()));
            _sellButton.onClick.AddListener(() => StartCoroutine(OnClickSell()));
            _releaseButton.onClick.AddListener(() => StartCoroutine(OnClickRelease()));
            _skipButton.onClick.AddListener(OnClickSkip);
            _luckeyButton.onClick.AddListener(OnClickLuckyBox);
            _fishTouchButton.onClick.AddListener(OnClickFish);
            _landingGroupFrame2Ani.AddOnComplete(LandingGroupFrameAniComplete);
            // Each time AdSystem prepares to show an interstitial, the landing counter used by
            // ReserveAd goes back to 0.
            AdSystem.RegisterPrepareShow(() => { _landingCountForAdMob = 0; });
            _adRewardBtn.onClick.AddListener(ShowRewardVideo);
        }

        /// <summary>
        /// Resets the screen for a new catch. Every info group and button is hidden, the mark
        /// tweens are rewound so they replay from the start, and the per-result flags isAdReward
        /// and isContain are cleared. The world record panel is filled now but stays hidden until
        /// FinishDirection.
        /// </summary>
        public override void Show()
        {
            base.Show();
            isAdReward = false;
            _adRewardObj.SetActive(false);
            _fishNameText.gameObject.SetActive(false);

            _coinInfoObject.SetActive(false);
            _expInfoObject.SetActive(false);

            _expInfoGaugeObject.SetActive(false);

            _weightInfoObject.SetActive(false);
            _lengthInfoObject.SetActive(false);

            _worldBestInfoGroupObject.SetActive(false);

            _luckeyButton.gameObject.SetActive(false);
            _containButton.gameObject.SetActive(false);
            _sellButton.gameObject.SetActive(false);
            _releaseButton.gameObject.SetActive(false);
            _skipButton.gameObject.SetActive(false);

            _bestfish.gameObject.SetActive(false); //신기록 마크

            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.Show(true);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetActiveShopButton(false);
            // Restarts the opening frame tween. The rest of the sequence waits for
            // _landingGroupFrame2Ani to complete.
            _landingGroupFrame1Ani.DORestart();

            _landingGroupMarkAni1.gameObject.SetActive(false);
            _landingGroupMarkAni2.gameObject.SetActive(false);
            _landingGroupMarkAni3.gameObject.SetActive(false);
            _landingGroupMarkAni4.gameObject.SetActive(false);
            _landingGroupGradeMarkAni.gameObject.SetActive(false);

            _landingGroupMarkAni1.DORewind();
            _landingGroupMarkAni2.DORewind();
            _landingGroupMarkAni3.DORewind();
            _landingGroupMarkAni4.DORewind();

            SetWolrdRecoder();
            isContain = false;
        }

        /// <summary>
        /// Runs when the second frame tween completes. Counters and bonus percentages are set to
        /// their starting values here, and the count-up coroutine is stored so that it can be
        /// skipped.
        /// </summary>
        private void LandingGroupFrameAniComplete()
        {
            _fishNameText.gameObject.SetActive(true);
            _weightInfoObject.SetActive(true);
            _lengthInfoObject.SetActive(true);
            _skipButton.gameObject.SetActive(true);

            Debug.LogFormat("[ResultViewController] Fish ID({0})", _fishVm.FishId);
            _fishNameText.text = BF_Localization.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _fishVm.FishId));
            LandingGroupCoinInfo();
            LandingGroupExpInfo();
            LandingGroupWeightInfo();
            LandingGroupLengthInfo();
            // Refilled here as well as in Show. Both calls come before FinishDirection adds the
            // catch to the archive, so the comparison still sees the previous best.
            SetWolrdRecoder();
            landingUpAniPlay = StartCoroutine(StartGroupUpAnimation());
        }

        /// <summary>
        /// Chooses whose record the world best panel shows. The table record weight is the fish
        /// table weight times 4.06. If an archived best exists and it is lighter than the table
        /// record, the table holder is shown. Otherwise the player is shown with the heavier of
        /// this catch and the archived best. Without an archive entry, the table holder is shown
        /// only when its weight exceeds this catch. Example: a table weight of 2 gives 8.12. With
        /// archive 9 and catch 10 the player is shown at 10; with archive 9 and catch 7 the player
        /// is shown at 9.
        /// </summary>
        private void SetWolrdRecoder()
        {
            var tbl_Fish = BF_Table.Instance.GetTblFishInfo(_fishVm.FishId);
            var tbl_ai = BF_Table.Instance.GetTblAi(tbl_Fish.worldRecordIndex);
            var recordWeight = tbl_Fish.weight*4.06f;
            //생성된 월드 최고 기록 물고기
            if (_fishArchiveVm.GetArchiveFish(_fishVm.FishId, BB_GlobalData.curMapId) != null)
            {
                //이전에 있는 도감 무게 보다 더 큰 월드 무게보다 더 작을 경우
                if (_fishArchiveVm.GetArchiveFish(_fishVm.FishId, BB_GlobalData.curMapId).weight < recordWeight)
                {
                    // The flag texture path is built from the table entry's country. The player
                    // branches use the device locale's country instead.
                    _worldBestInfoPlayerCountry.texture =
                        Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}", tbl_ai.country)) as
                            Texture;
                    _worldBestInfoPlayerText.text = tbl_ai.name;
                    // The weight is converted to the current unit before it is rounded for
                    // display. The unit label is read from the same global, so the number and the
                    // label agree.
                    _worldBestInfoWeightText.text = BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(recordWeight, BB_GlobalData.curUnitWeight));
                    _worldBestInfoUnitText.text =BB_GlobalData.curUnitWeight.ToString();
                }
                //이전에 있는 도감 무게 보다 더 작고 현재 획득 무게보다 더 클 경우
                else if (_fishArchiveVm.GetArchiveFish(_fishVm.FishId, BB_GlobalData.curMapId).weight < _fishVm.Weight)
                {
                    _worldBestInfoPlayerCountry.texture =
                        Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}",
                            BF_DeviceLocale.GetCountry())) as Texture;
                    _worldBestInfoPlayerText.text = _playerVm.NickName.Value;
                    _worldBestInfoWeightText.text = BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(_fishVm.Weight, BB_GlobalData.curUnitWeight));
                    _worldBestInfoUnitText.text = BB_GlobalData.curUnitWeight.ToString();
                }
                //위으 다른 케이스에 해당하지 않을 경우
                else
                {
                    _worldBestInfoPlayerCountry.texture =
                        Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}",
                            BF_DeviceLocale.GetCountry())) as Texture;
                    _worldBestInfoPlayerText.text = _playerVm.NickName.Value;
                    _worldBestInfoWeightText.text = BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(_fishArchiveVm.GetArchiveFish(_fishVm.FishId, BB_GlobalData.curMapId).weight, BB_GlobalData.curUnitWeight));
                    _worldBestInfoUnitText.text =BB_GlobalData.curUnitWeight.ToString();
                }
            }
            else
            {
                //현재 기록된 월드보다 무게가 높으면 월드 기록 그림
                if (recordWeight > _fishVm.Weight)
                {
                    _worldBestInfoPlayerCountry.texture =
                        Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}", tbl_ai.country)) as
                            Texture;
                    _worldBestInfoPlayerText.text = tbl_ai.name;
                    _worldBestInfoWeightText.text = BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(recordWeight, BB_GlobalData.curUnitWeight));
                    _worldBestInfoUnitText.text =BB_GlobalData.curUnitWeight.ToString();
                }
                else
                {
                    _worldBestInfoPlayerCountry.texture =
                        Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}",
                            BF_DeviceLocale.GetCountry())) as Texture;
                    _worldBestInfoPlayerText.text = _playerVm.NickName.Value;
                    _worldBestInfoWeightText.text = BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(_fishVm.Weight, BB_GlobalData.curUnitWeight));
                    _worldBestInfoUnitText.text = BB_GlobalData.curUnitWeight.ToString();
                }
            }
        }

        /// <summary>
        /// Shows the coin multiplier as a percentage. It starts from 1, adds the worn badge's
        /// goldUp when BadgeIndex is 0 or more, and adds 0.1 for a stage coin buff. Example: goldUp
        /// 0.2 with the buff gives (1 + 0.2 + 0.1) * 100, shown as 130%. The coin amount stays 0
        /// until FinishDirection writes the final value.
        /// </summary>
        private void LandingGroupCoinInfo()
        {
            _coinInfoText.text = "0";
            //코인 버프
            float wearGoldBadgeBonus = 0f;
            float stageCoinEventBonus = 0f;

            if (_inventoryVm.BadgeIndex.Value >= 0)
                wearGoldBadgeBonus = _inventoryVm.GetUseBadgeRecord().goldUp;

            if (_stageVm.GetStageBuffCoin(BB_GlobalData.curMapId))
                stageCoinEventBonus = 0.1f;

            var totalCoinBonus = (1f + wearGoldBadgeBonus + stageCoinEventBonus)*100;
            _coinInfoBonusText.text = string.Format("{0}%", totalCoinBonus);
        }

        /// <summary>
        /// Follows the same pattern as the coin multiplier with three sources: the active exp
        /// capsule's expUp, 0.1 for a stage exp buff, and the expUp of the sponsor item worn in the
        /// TShirtBack slot. The exp amount stays 0 until FinishDirection writes it.
        /// </summary>
        private void LandingGroupExpInfo()
        {
            _expInfoText.text = "0";
            //경험치 버프
            float wearExpBadgeBonus = 0f; //경험치 배지 보너스
            float stageExpEventBonus = 0f; //경험치 보상 보너스
            float wearClothesExpBonus = 0f; //옷 보너스
            if (_inventoryVm.GetUseExpCapsule())
                wearExpBadgeBonus = _inventoryVm.GetWearExpCapsuleRecord().expUp;

            if (_stageVm.GetStageBuffExp(BB_GlobalData.curMapId))
                stageExpEventBonus = 0.1f;

            if (_inventoryVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtBack) >= 0)
                wearClothesExpBonus = _inventoryVm.GetUseSponsorRecord(BF_Enum.eSponsorType.TShirtBack).expUp;

            var totalExpBonus = (1f + wearExpBadgeBonus + stageExpEventBonus + wearClothesExpBonus) *100;
            _expInfoBonusText.text = string.Format("{0}%", totalExpBonus);
        }

        // 현재레벨, 레벨업 가능 경험치, 획득 경험치
        private void LandingGroupExpGauge()
        {
            // 획득 이후에도 레벨업 할 수 있으니 다시 계산해준다.
            var level = _playerVm.Level.Value;
            // The final total is the player's stored Exp plus this catch's exp, and
            // GetLandingCompleteExpAndLevel then advances the level. The gauge therefore shows the
            // state after the reward, even though AddExp only runs later in a choice handler.
            var totalExp = InGame_Equation.GetExpByCatchedFish() + _playerVm.Exp.Value;

            level = GetLandingCompleteExpAndLevel(level, totalExp);
            float expGaugeSize = 0;
            tbl_user tblCurLevel = BF_Table.Instance.GetTblUser(level);
            // Level 60 or above is the cap. The label shows MAX and the bar is drawn full.
            if (level >= 60)
            {
                _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", level, "MAX");
                _expInfoGaugeValueImage.fillAmount = 1;
                return;
            }


            // Progress within a level is the exp earned past the previous level's cumulative
            // exp_total, divided by this level's exp. Example: a previous exp_total of 300, this
            // level's exp of 200 and a total of 350 give (350 - 300) / 200 = 0.25. Level 1 has no
            // previous row, so its total is divided directly.
            if (level > 1)
            {
                int prevExpTotal = BF_Table.Instance.GetTblUser(level - 1).exp_total;
                float currExp = tblCurLevel.exp;
                expGaugeSize = (float) (totalExp - prevExpTotal)/currExp;
            }
            else
                expGaugeSize = (float) (totalExp)/(float) BF_Table.Instance.GetTblUser(level).exp;


            if (expGaugeSize <= 0)
            {
                _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", level,
                    string.Format("{0:0.##}%", expGaugeSize*100));
            }
            else if (_playerVm.Level.Value == 60)
            {
                _expInfoGaugeLevelText.text = "MAX";
            }
            else
            {
                // Subtracting 0.005 stops the two-decimal format from rounding up, so 99.999 shows
                // as 99.99 rather than 100.
                _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", level,
                    string.Format("{0:00.##}%", expGaugeSize*100 - 0.005f)); //음수 일때는 앞에 00 보이는거 방지
            }


            _expInfoGaugeValueImage.fillAmount = expGaugeSize;
        }


        /// <summary>
        /// Walks levels upward while the total reaches the current level's cumulative exp_total,
        /// stopping at 60. Example: level 3 with exp_total 300 and a total of 350 moves to level 4,
        /// and stops there if level 4's exp_total is above 350. A total below the starting level's
        /// exp_total returns the level unchanged.
        /// </summary>
        private int GetLandingCompleteExpAndLevel(int _level, int _totalexp)
        {
            tbl_user tblExpUser = BF_Table.Instance.GetTblUser(_level);
            while (_totalexp >= tblExpUser.exp_total)
            {
                _level = _level + 1; //+1 상승된 레벨
                if (_level >= 60)
                    return 60;
                tblExpUser = BF_Table.Instance.GetTblUser(_level);
            }
            return _level;
        }

        /// <summary>
        /// Resets the weight counter to 0 and sets its unit label. StartGroupUpAnimation animates
        /// the number afterward.
        /// </summary>
        private void LandingGroupWeightInfo()
        {
            _weightInfoText.text = "0";
            _weightInfoUnitText.text = BB_GlobalData.curUnitWeight.ToString();
        }

        /// <summary>
        /// Sets the unit from curUnitLength. StartGroupUpAnimation and FinishDirection later switch
        /// the label to curUnitLengthFish.
        /// </summary>
        private void LandingGroupLengthInfo()
        {
            _lengthInfoText.text = "0";
            _lengthInfoUnitText.text =BB_GlobalData.curUnitLength.ToString();
        }

        /// <summary>
        /// Counts the result up in two phases, waiting 0.01 seconds and at least one frame between
        /// steps. During the tutorial it goes straight to FinishDirection. In the first phase,
        /// weight and length rise in steps of one sixtieth of their final values, and Mathf.Min
        /// makes the last step land exactly on the catch. In the second phase, experience rises
        /// from the stored Exp in steps of one hundredth of the final total, updating the level and
        /// the gauge, and then FinishDirection runs.
        /// </summary>
        private IEnumerator StartGroupUpAnimation()
        {
            YieldInstruction wait = new WaitForSeconds(0.01f);
            if (InGame_TutorialFsm.IsPlaying() == true)
            {
                FinishDirection();
                yield break;
            }

            int curLevel = _playerVm.Level.Value;
            int totalExp = InGame_Equation.GetExpByCatchedFish() + _playerVm.Exp.Value;
            float curexp = _playerVm.Exp.Value;
            _weightInfoUnitText.text = BB_GlobalData.curUnitWeight.ToString();
            _lengthInfoUnitText.text = BB_GlobalData.curUnitLengthFish.ToString();

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Count");

            float weight = 0f;
            float length = 0f;
            // Example: a fish weighing 3 rises by 0.05 per step and reaches 3 on the sixtieth
            // step.
            float weightUnit = _fishVm.Weight/60f;
            float lengthUnit = _fishVm.Length/60f;
            while (weight < _fishVm.Weight || _fishVm.Length < length)
            {
                weight = Mathf.Min(weight + weightUnit, _fishVm.Weight);
                length = Mathf.Min(length + lengthUnit, _fishVm.Length);

                _weightInfoText.text = BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(weight, BB_GlobalData.curUnitWeight));
                _lengthInfoText.text = BF_Util.RoundToSecond(BF_Util.LenghFishUnitConverter(length, BB_GlobalData.curUnitLengthFish));
                yield return wait;
            }

            var currLevelUserRecord = BF_Table.Instance.GetTblUser(curLevel);
            float expUnit = totalExp/100f;

            _coinInfoObject.SetActive(true);
            _expInfoObject.SetActive(true);
            _expInfoGaugeObject.SetActive(true);


            // The loop ends once the running exp reaches the total, or when level 60 is reached.
            while (curexp < totalExp)
            {
                // 만렙 도달 혹은 이미 만렙이라면 해당 루틴 종료.~
                if (curLevel >= 60)
                {
                    _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", curLevel, "MAX");
                    _expInfoGaugeValueImage.fillAmount = 1;
                    break;
                }

                curexp += expUnit;

                // This is the ratio to the current level's cumulative requirement. Above 1, the
                // level grows by the ratio's whole part and the table row for the new level is
                // loaded.
                float value = curexp/currLevelUserRecord.exp_total;
                if (value > 1)
                {
                    curLevel += (int) value;
                    if (curLevel == 60)
                    {
                        _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", curLevel, "MAX");
                        _expInfoGaugeValueImage.fillAmount = 1;
                        break;
                    }
                    currLevelUserRecord = BF_Table.Instance.GetTblUser(curLevel);
                }

                // Uses the same within-level progress formula as LandingGroupExpGauge, recomputed
                // each step from the running value.
                if (curLevel > 1)
                {
                    int prevExpTotal = BF_Table.Instance.GetTblUser(curLevel - 1).exp_total;
                    int tblLevel = currLevelUserRecord.exp;
                    value = (curexp - prevExpTotal)/tblLevel;
                }
                else
                    value = curexp/BF_Table.Instance.GetTblUser(curLevel).exp;

                //값이 음수인 경우 아랫줄 처럼 하면 -00.00% 같이 마이너스가 2번 붙는 형태로 출력됨
                if (value <= 0)
                {
                    _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", curLevel,
                        string.Format("{0:0.##}%", value*100));
                }
                else
                {
                    _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", curLevel,
                        string.Format("{0:00.##}%", value*100 - 0.005f)); //음수 일때는 앞에 00 보이는거 방지
                }
                _expInfoGaugeValueImage.fillAmount = value;
                yield return wait;
            }

            FinishDirection();
        }

        #endregion

        /// <summary>
        /// Settles the result, whether it is reached by the count-up, by skip or by the tutorial
        /// shortcut. Marks are set first because the archive and aquarium entries take fishSizeMark
        /// and fishTypeMark. The archive is written only after SetFishMark and SetWolrdRecoder have
        /// compared against the old best. Final values then overwrite any partial count, the catch
        /// is recorded, and the choice and lucky buttons replace skip.
        /// </summary>
        private void FinishDirection()
        {
            SetFishMark();
            // The reward video offer appears only after the tutorial is completed and when the
            // network check passes. It is shown when BF_Util.ProbabilityRandom(0.3f) returns
            // false.
            if (InGame_TutorialFsm.IsCompleted() == true)
            {
                if (BF_Util.CheckConnectNetwork(false))
                {
                    bool bAdReward = !BF_Util.ProbabilityRandom(0.3f);
                    _adRewardObj.SetActive(bAdReward);
                    _adRewardBtn.interactable = bAdReward;
                    _adImageObj.SetActive(bAdReward);
                    _adRewardText.text = string.Format(BF_Localization.Instance.GetTextIngame("Ingame_Landing_Ad_View"), 100); //100% 고정
                }
                else
                    _adRewardObj.SetActive(false);
            }
            else
            {
                _adRewardObj.SetActive(false);
            }
            // This counter and the world map reward count below advance on every landing, in a
            // tournament or not.
            _playStateVm.AddSkillvalueCnt(BB_GlobalData.curMapId);

            _questVm.AddWorldMapRewardCount(BB_GlobalData.curWorldMapIndex);
            if (_questVm.IsRewardBoxRedMarkCheck(BB_GlobalData.curWorldMapIndex))
            {
                _questVm.AddRedMarkNotificationIcon(RedMarkNotification.RewardBox, BB_GlobalData.curWorldMapIndex);
            }


            _coinInfoObject.SetActive(true);
            _expInfoObject.SetActive(true);
            _expInfoGaugeObject.SetActive(true);
            // The amounts shown here are the base values. An ad reward doubles them only when a
            // choice handler pays out.
            _expInfoText.text = InGame_Equation.GetExpByCatchedFish().ToString();
            _coinInfoText.text = InGame_Equation.GetGoldByCatchedFish(0, _inventoryVm.GetGoldBySponsor()).ToString();

            // Outside a tournament, the catch is added to the archive and the archive red mark is
            // then toggled: removed if it is visible, added otherwise. In a tournament, the
            // landing goes to the tournament view model further down instead.
            if (_tournamentVm.IsPlaying())
            {
            }
            else
            {
                _fishArchiveVm.AddArchiveFish(
                    _fishVm.FishId,
                    BB_GlobalData.curMapId,
                    _inventoryVm.GetUseLure(),
                    _fishVm.Level,
                    _fishVm.Length,
                    _fishVm.Weight,
                    fishSizeMark,
                    fishTypeMark,
                    _fishVm.grade
                    );

                if (_fishArchiveVm.IsVisibleRedMarkNotificationIcon()) {
                    _fishArchiveVm.TryRemoveRedMarkNotificationIcon();
                } else {
                    _fishArchiveVm.AddRedMarkNotificationIcon();
                }
            }

            _weightInfoText.text = BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(_fishVm.Weight, BB_GlobalData.curUnitWeight));
            _lengthInfoText.text = BF_Util.RoundToSecond(BF_Util.LenghFishUnitConverter(_fishVm.Length, BB_GlobalData.curUnitLengthFish));
            _weightInfoUnitText.text = BB_GlobalData.curUnitWeight.ToString();
            _lengthInfoUnitText.text =BB_GlobalData.curUnitLengthFish.ToString();
            // The gauge is redrawn from the final total, so a skipped count still ends on the
            // right level and fill.
            LandingGroupExpGauge();
            AddQuest();
            if (_tournamentVm.IsPlaying())
            {
                _tournamentVm.AddLandingFish(_fishVm.FishId, _fishVm.Length, _fishVm.Weight);
            }
            else
            {
            }

            _luckeyButton.gameObject.SetActive(true);
            BF_Singleton<BF_Sound>.Instance.StopEffect("FX_UI_Count");
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Mark");
            _containButton.gameObject.SetActive(true);
            _sellButton.gameObject.SetActive(true);
            _releaseButton.gameObject.SetActive(true);
            _worldBestInfoGroupObject.SetActive(true);
            _skipButton.gameObject.SetActive(false);
            TryPopupSpecialBuff();

            // A slide popup is spawned each time. When CheckForDailyQuestUpdate returns true, a
            // pending DailyQuestComplete message is removed before the popup is shown.
            var slidePopup = SlidePopupViewController.Spawn();

            if (_questVm.CheckForDailyQuestUpdate()) {
                slidePopup.RemoveMessage(SlideNotification.DailyQuestComplete);
            }

            slidePopup.Show();

            _inventoryVm.ConsumeItemsInFighting();
        }

        /// <summary>
        /// License progress counts every landing. Fish-based quest progress is skipped during a
        /// tournament.
        /// </summary>
        private void AddQuest()
        {
            _questVm.AddProgressLicense(BB_GlobalData.curWorldMapIndex, _fishVm.FishId);
            if (_tournamentVm.IsPlaying())
            {
            }
            else
            {
                _questVm.AddProgressByFish(BB_GlobalData.curMapId, _fishVm.FishId, _fishVm.Weight, _fishVm.Length);
            }
        }

        /// <summary>
        /// Records function-type quest progress for the current map, outside tournaments only. The
        /// choice handlers make the same call inline.
        /// </summary>
        private void AddScenarioQuestFunc(QuestConditionType conditionType)
        {
            if (_tournamentVm.IsPlaying())
            {
            }
            else
            {
                _questVm.AddProgressByFunction(BB_GlobalData.curMapId, conditionType);
            }
        }

        /// <summary>
        /// Rebuilds the mark row from a hidden, rewound state. The grade badge is always shown,
        /// using the sprite for the fish's grade number. The new-record mark (index 1) shows when
        /// there is no archive entry or this catch is heavier. Size marks share slot 2 and type
        /// marks share slot 3, so when several flags are set the last check wins: big fish (3) over
        /// big bass (2), and boss (7) over special (6) over lucky (5). The quest mark (index 8) is
        /// shown but not stored.
        /// </summary>
        private void SetFishMark()
        {
            _landingGroupMarkAni1.gameObject.SetActive(false);
            _landingGroupMarkAni2.gameObject.SetActive(false);
            _landingGroupMarkAni3.gameObject.SetActive(false);
            _landingGroupMarkAni4.gameObject.SetActive(false);
            _bestfish.SetActive(false);

            _landingGroupMarkAni1.DORewind();
            _landingGroupMarkAni2.DORewind();
            _landingGroupMarkAni3.DORewind();
            _landingGroupMarkAni4.DORewind();
            _landingGroupLuckyFishBoxAni.DORewind();
            _landingGroupGradeMarkAni.DORewind();

            _landingGroupLuckyFishBoxAni.gameObject.SetActive(false);
            _landingGroupGradeMarkAni.gameObject.SetActive(true);
            _landingGroupGradeMarkImg.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/FishGrade/SYSAFEN_fish_Grade_{0}", (int)_fishVm.grade));
            _landingGroupGradeMarkAni.DORestart();

            if (_fishArchiveVm.GetArchiveFish(_fishVm.FishId, BB_GlobalData.curMapId) == null ||
                _fishArchiveVm.GetArchiveFish(_fishVm.FishId, BB_GlobalData.curMapId).weight < _fishVm.Weight)
            {
                
                _bestfish.SetActive(true); //신기록 플로트
                _landingGroupMarkAni1.gameObject.SetActive(true);
                _landingGroupMarkImage1.texture =
                    Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", 1)) as
                        Texture;

                _landingGroupMarkAni1.DORestart();
            }

            // Both marks are reset before the checks, so a fish with no flags stores 0 for each.
            fishSizeMark = 0;
            fishTypeMark = 0;

            if (_fishVm.IsBigBass)
            {
                fishSizeMark = 2;
                _landingGroupMarkAni2.gameObject.SetActive(true);
                _landingGroupMarkImage2.texture =
                    Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}",
                        fishSizeMark)) as Texture;
                _landingGroupMarkAni2.DORestart();
            }

            if (_fishVm.IsBigFish)
            {
                fishSizeMark = 3;

                _landingGroupMarkAni2.gameObject.SetActive(true);
                _landingGroupMarkImage2.texture =
                    Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}",
                        fishSizeMark)) as Texture;
                _landingGroupMarkAni2.DORestart();
            }

            if (_fishVm.IsLuckyFish)
            {
                fishTypeMark = 5;
                _landingGroupMarkAni3.gameObject.SetActive(true);
                // The lucky box tween appears only for lucky fish, even if a later type mark
                // replaces the lucky mark image.
                _landingGroupLuckyFishBoxAni.gameObject.SetActive(true);
                _landingGroupMarkImage3.texture =
                    Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}",
                        fishTypeMark)) as Texture;
                _landingGroupMarkAni3.DORestart();
                _landingGroupLuckyFishBoxAni.DORestart();
            }

            if (_fishVm.IsSpecialFish)
            {
                fishTypeMark = 6;
                _landingGroupMarkAni3.gameObject.SetActive(true);
                _landingGroupMarkImage3.texture =
                    Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}",
                        fishTypeMark)) as Texture;
                _landingGroupMarkAni3.DORestart();
            }

            if (_fishVm.IsBossFish)
            {
                fishTypeMark = 7;
                _landingGroupMarkAni3.gameObject.SetActive(true);
                _landingGroupMarkImage3.texture =
                    Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}",
                        fishTypeMark)) as Texture;
                _landingGroupMarkAni3.DORestart();
            }

            if (_fishVm.IsQuestFish)
            {
                _landingGroupMarkAni4.gameObject.SetActive(true);
                _landingGroupMarkImage4.texture =
                    Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", 8)) as
                        Texture;
                _landingGroupMarkAni4.DORestart();
            }
        }

        /// <summary>
        /// Draws one reward from the fish table's lucky lists. luckyItemRateList supplies the
        /// weights for BF_Util.ProbabilityRandom, and the chosen index picks the item and its count
        /// from the parallel lists. Sponsor items give exactly the listed count; other items give
        /// BF_Util.RandomRange(1, count). Nothing is added to the inventory until the reward
        /// popup's callback runs LuckyItemComplete.
        /// </summary>
        private void OnClickLuckyBox()
        {
            tbl_fishInfo tblFish = BF_Table.Instance.GetTblFishInfo(_fishVm.FishId);
            float[] rateList = tblFish.luckyItemRateList;
            int rewardIndex = BF_Util.ProbabilityRandom(rateList);
            RewardItemDesc desc = new RewardItemDesc
            {
                Index = tblFish.luckyItemList[rewardIndex]
            };

            if (InventoryViewModel.IsSponsorIndex(desc.Index))
            {
                var tblSponsorRecord = BF_Table.Instance.GetTblSponsor(desc.Index);
                desc.Texture = ResourcesHelper.LoadRewardThumbnailTexture(tblSponsorRecord.type, desc.Index, 0);
                desc.Type = (RewardItemType) tblSponsorRecord.type;
                desc.Amount = tblFish.luckyItemCountList[rewardIndex];
            }
            else
            {
                var tblItemRecord = BF_Table.Instance.GetTblItem(desc.Index);
                desc.Texture = ResourcesHelper.LoadRewardThumbnailTexture(tblItemRecord.type, desc.Index, 0);
                desc.Type = (RewardItemType) tblItemRecord.type;
                var rate = tblFish.luckyItemCountList[rewardIndex];
                desc.Amount = BF_Util.RandomRange(1, rate);
            }

            List<RewardItemDesc> rewardItemDescs = new List<RewardItemDesc>();
            rewardItemDescs.Add(desc);
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Coin");
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1,
                BF_Localization.Instance.GetTextCommon("Common_Title_Reward_L"),
                BF_Localization.Instance.GetTextPopup("Popup_Reward_Info"),
                rewardItemDescs, () =>
                {
                    LuckyItemComplete(rewardItemDescs);
                });
            _landingGroupLuckyFishBoxAni.DORewind();
            _landingGroupLuckyFishBoxAni.gameObject.SetActive(false);
        }

        private void LuckyItemComplete(List<RewardItemDesc> rewardItemDescs)
        {
            _inventoryVm.AddRewardItems(rewardItemDescs, ItemLearningLocation.LuckyFishReward);
        }

        /// <summary>
        /// Keeps the fish in an aquarium. When no aquarium has room, a notice is shown and the
        /// coroutine ends before HideChoiceButtons, so the player can still sell or release.
        /// Otherwise the gold value travels with the fish into the aquarium entry instead of going
        /// to the player's gold. Only exp is added, after the notice. A true result from AddExp
        /// shows the level-up popup before FinishProcess.
        /// </summary>
        private IEnumerator OnClickContain()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            if (_aquariumVm.CheckExistEmptyAquarium() == false)
            {
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1,
                    BF_Localization.Instance.GetTextCommon("Common_Notify_L"),
                    BF_Localization.Instance.GetTextPopup("Popup_Aquarium_Full_Contain_Info"),
                    null);
                yield break;
            }

            HideChoiceButtons();
            // All three choices run the analytics event, the leaderboard score and the ad
            // reservation in this same order.
            PlatformService.Adbrix.AdbrixRetention("ADDlanding");
            // ExternarLeaderboard 추가
            CheckLeaderboard();

            //전면 광고 예약 변경
            ReserveAd();
            int exp = InGame_Equation.GetExpByCatchedFish();
            int gold = InGame_Equation.GetGoldByCatchedFish(0, _inventoryVm.GetGoldBySponsor());
            CheckRewardVideo(ref exp, ref gold);
            // isContain is reset in Show. It stops a repeated tap during the same result from
            // adding the fish twice.
            if (!isContain)
            {
                isContain = true;
                _aquariumVm.AddHaveFish(BB_GlobalData.curMapId, _inventoryVm.GetUseLure(), _fishVm.FishId, _fishVm.Level,
                    _fishVm.Length, _fishVm.Weight, fishSizeMark, fishTypeMark, gold, _fishVm.grade);

                if (!_aquariumVm.IsVisibleRedMarkNotificationIcon()) {
                    _aquariumVm.AddRedMarkNotificationIcon();
                }
            }

            if (_tournamentVm.IsPlaying())
            {
            }
            else
            {
                _questVm.AddProgressByFunction(BB_GlobalData.curMapId, QuestConditionType.FuncContain);
            }

            yield return BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1,
                BF_Localization.Instance.GetTextCommon("Common_Notify_L"),
                BF_Localization.Instance.GetTextPopup("Popup_Contain_Info"),
                null);

            if (_playerVm.AddExp(exp))
            {
                yield return _sceneController.PopupLevelUp();
            }

            StartCoroutine(FinishProcess());
        }


        /// <summary>
        /// Releases the fish for half the usual exp. GetExpByCatchedFish(0.5f) is passed through
        /// CheckRewardVideo, so a watched video doubles the halved amount, and the notice text is
        /// formatted with 50. No gold is paid, and the release count for the map rises.
        /// </summary>
        private IEnumerator OnClickRelease()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            HideChoiceButtons();

            PlatformService.Adbrix.AdbrixRetention("FREElanding");
            // ExternarLeaderboard 추가
            CheckLeaderboard();

            //전면 광고 예약 변경
            ReserveAd();
            _stageVm.AddReleaseCount(BB_GlobalData.curMapId);
            if (_tournamentVm.IsPlaying())
            {
            }
            else
            {
                _questVm.AddProgressByFunction(BB_GlobalData.curMapId, QuestConditionType.FuncRelease);
            }

            yield return BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1,
                BF_Localization.Instance.GetTextCommon("Common_Notify_L"),
                string.Format(BF_Localization.Instance.GetTextPopup("Popup_Release_Info"), 50),
                null);

            var lastExp = InGame_Equation.GetExpByCatchedFish(0.5f);
            CheckRewardVideo(ref lastExp);
            if (_playerVm.AddExp(lastExp))
            {
                yield return _sceneController.PopupLevelUp();
            }

            StartCoroutine(FinishProcess());
        }

        /// <summary>
        /// Sells the fish. Exp and gold are computed once, doubled together if a video was watched,
        /// and shown in the reward popup. They are added to the player after that popup's call is
        /// yielded. The map's sell count rises, and function quest progress is skipped in
        /// tournaments.
        /// </summary>
        private IEnumerator OnClickSell()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            HideChoiceButtons();

            PlatformService.Adbrix.AdbrixRetention("SELLlanding");
            // ExternarLeaderboard 추가
            CheckLeaderboard();

            //전면 광고 예약 변경
            ReserveAd();
            _stageVm.AddSellCount(BB_GlobalData.curMapId);
            if (_tournamentVm.IsPlaying())
            {
            }
            else
            {
                _questVm.AddProgressByFunction(BB_GlobalData.curMapId, QuestConditionType.FuncSell);
            }

            int exp = InGame_Equation.GetExpByCatchedFish();
            int sellGold = InGame_Equation.GetGoldByCatchedFish(0, _inventoryVm.GetGoldBySponsor());
            CheckRewardVideo(ref exp, ref sellGold);
            List<RewardItemDesc> rewardDescs = new List<RewardItemDesc>();
            rewardDescs.Add(new RewardItemDesc(0, sellGold, ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Gold, 0, 0), RewardItemType.Gold));
            rewardDescs.Add(new RewardItemDesc(-2, exp, ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Exp, 0, 0), RewardItemType.Exp));
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Coin");
            yield return BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenExpReward(BF_Enum.ePopupType.ItemReward2,
                BF_Localization.Instance.GetTextCommon("Common_Title_Sell_L"),
                BF_Localization.Instance.GetTextPopup("Popup_Sell_Info"),
                rewardDescs, null);
            _playerVm.AddGold(sellGold);
            if (_playerVm.AddExp(exp))
            {
                yield return _sceneController.PopupLevelUp();
            }

            StartCoroutine(FinishProcess());
        }

        /// <summary>
        /// Keep, sell and release are taken out of reach once one of them is chosen, so the catch
        /// cannot be paid twice before FinishProcess moves on; the next result shows them again.
        /// </summary>
        private void HideChoiceButtons()
        {
            _containButton.gameObject.SetActive(false);
            _sellButton.gameObject.SetActive(false);
            _releaseButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Stops the count-up and settles immediately. FinishDirection writes every final value, so
        /// no partial number stays on screen.
        /// </summary>
        private void OnClickSkip()
        {
            StopCoroutine(landingUpAniPlay);
            FinishDirection();
        }

        /// <summary>
        /// Tapping the fish only plays feedback: the struggle animation on the bitten fish, a
        /// sound, the camera's water drop and the player's reaction trigger.
        /// </summary>
        private void OnClickFish()
        {
            _fishShoalController.GetBiteFish().PlayAnimation(FishAnim.Struggle);
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Fish_Struggle");
            BF_Singleton_MonoBehaviour<BF_Camera>.Instance.PlayWaterDropEffect();
            _playerVc.PlayAnimationTrigger(PlayerAnimTrigger.Reaction);
        }

        /// <summary>
        /// Adds the table statusType, scaled by 0.001 and truncated to an int, to the local
        /// leaderboard score. Example: a statusType of 2500 adds 2, and any value under 1000 adds
        /// 0. The total is submitted only when signed in to the game service, but the local score
        /// grows either way.
        /// </summary>
        private void CheckLeaderboard()
        {
            Debug.Log("Check Leaderboard");
            int fishIndex = _fishVm.FishId;
            int statusType = BF_Table.Instance.GetTblFishInfo(fishIndex).statusType;
            int addScore = (int) (statusType*0.001f);
            _playerVm.LeaderboardScore += addScore;
            Debug.Log("Check Leaderboard fishIndex: " + fishIndex + " score: " + addScore + " leaderboardScore: " +
                      _playerVm.LeaderboardScore);

            if (PlatformService.Game.IsLoggedIn())
                PlatformService.Game.SubmitScore(Define.LeaderBoardId, (long) _playerVm.LeaderboardScore);
        }

        /// <summary>
        /// Closes the result and hands control back to the game, waiting one frame with yield
        /// return null before each stage. First local data is saved. Then the bitten fish is
        /// released and the base UI with its shop button is restored. Last, the state machine
        /// switches to Ready.
        /// </summary>
        private IEnumerator FinishProcess()
        {
            yield return null;
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            yield return null;
            _fishShoalController.ReleaseBitedFish();
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ShowBaseInfoUi(false);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetActiveShopButton(true);
            _playerVc.PlayAnimationTrigger(PlayerAnimTrigger.Ready);
            yield return null;
            _fsmGetter.GetFsm().ChangeState(InGameState.Ready);
        }

        /// <summary>
        /// A special fish opens the special fish popup over the result. Any other fish returns at
        /// once.
        /// </summary>
        private void TryPopupSpecialBuff()
        {
            if (!_fishVm.IsSpecialFish) {
                return;
            }

            var popup = UiNavigation.PushContentPopup<Popup_SpecialFish>("Popup_SpecialFish");
            popup.Show();
        }

        /// <summary>
        /// Counts landings toward an interstitial ad, and below ENABLE_ADMOB_PLAYER_LEVEL nothing
        /// is counted. Players under CHANGE_ADMOB_PLAYER_LEVEL need MAX_ADMOB_LANDING_COUNT
        /// landings; others need MIN_ADMOB_LANDING_COUNT. With a limit of 3, the first two landings
        /// return early and the third reaches AdSystem.Reserve. The counter is not cleared here, so
        /// later landings keep reserving until the prepare-show callback from Start sets it back to
        /// 0.
        /// </summary>
        private void ReserveAd()
        {
            if (BF_Define.ENABLE_ADMOB_PLAYER_LEVEL > _playerVm.Level.Value) return;

            if (_playerVm.Level.Value < BF_Define.CHANGE_ADMOB_PLAYER_LEVEL)
            {
                if (++_landingCountForAdMob < BF_Define.MAX_ADMOB_LANDING_COUNT) return;
            }
            else
            {
                if (++_landingCountForAdMob < BF_Define.MIN_ADMOB_LANDING_COUNT) return;
            }

            AdSystem.Reserve();
        }

        /// <summary>
        /// Nothing in this class calls it, and the UsedImplicitly attribute keeps code analysis
        /// from reporting it as unused. It releases the bitten fish, resets the main view and
        /// returns the player to the ready pose.
        /// </summary>
        [UsedImplicitly]
        private void OnDespawned()
        {
            _fishShoalController.ReleaseBitedFish();
            _mainVc.ResetGame();
            _playerVc.PlayAnimationTrigger(PlayerAnimTrigger.Ready);
        }

        /// <summary>
        /// Opens a rewarded video, with RewardedVideo as the callback that records the reward.
        /// </summary>
        private void ShowRewardVideo()
        {
            BF_Singleton_MonoBehaviour<AdSystem>.Instance.ShowRewardVideo(RewardedVideo);
        }

        /// <summary>
        /// Marks this result as ad rewarded and disables the ad button and image for the rest of
        /// this result. The string and int arguments are not read.
        /// </summary>
        public void RewardedVideo(string t, int temp)
        {
            isAdReward = true;
            _adRewardBtn.interactable = false;
            _adImageObj.SetActive(false);
            PlatformService.Adbrix.AdbrixRetention("ADlanding");
        }

        /// <summary>
        /// Doubles both amounts with integer arithmetic when a video was watched. Example: exp 37
        /// and gold 125 become 74 and 250. Without a video, both pass through unchanged.
        /// </summary>
        private void CheckRewardVideo(ref int exp, ref int gold)
        {
            if (isAdReward)
            {
                exp = 200 * exp / 100;
                gold = 200 * gold  / 100;
            }
        }

        /// <summary>
        /// Exp-only version used by release, applying the same doubling.
        /// </summary>
        private void CheckRewardVideo(ref int exp)
        {
            if (isAdReward)
                exp = 200 * exp / 100;
        }
    }
}
