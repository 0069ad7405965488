/*
 * Runs the catch-result screen shown after a fish is landed. Show hides every panel and restarts
 * the first frame tween. When the second frame tween completes, the fish name, bonus rates and
 * world-best panel are filled in, and a coroutine counts up weight, length and the exp gauge.
 * FinishDirection runs when that count ends, when Skip is tapped, or at once during the tutorial;
 * it shows the marks and final rewards, archives the catch, updates quests and the tournament, and
 * reveals the Contain, Sell and Release buttons. Each of those buttons grants exp and opens a
 * popup whose callback, Restart, leads through GameStart back to a new round. Construct sets the
 * view models every other method reads, so it has to run before Show.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using GalaSoft.MvvmLight.Ioc;
using UnityEngine;
using LORNEREX;
using EVVONEX;
using UnityEngine.UI;

/// <summary>
/// Inherits Show and Hide from BF_ViewController. Besides the inspector-wired widgets, it keeps
/// per-result state (isContain, prevUserLevel, the lucky reward lists and buffRandomValue) that is
/// set during one result and cleared again by Show or GameStart.
/// </summary>
public class InGame_ResultViewController : BF_ViewController {

    [SerializeField]
    private Button _containButton;
    [SerializeField]
    private Button _sellButton;
    [SerializeField]
    private Button _releaseButton;
    [SerializeField]
    private Button _skipButton;
    [SerializeField]
    private Button _luckeyButton;
    [SerializeField]
    private Button _questButton;
    [SerializeField]
    private Button _fishTouchButton;

    /// <summary>
    /// Frame1 is restarted by Show. Frame2's completion callback is registered in Start, and it is
    /// what begins filling in the result data.
    /// </summary>
    [SerializeField]
    private DOTweenAnimation _landingGroupFrame1Ani;
    [SerializeField]
    private DOTweenAnimation _landingGroupFrame2Ani;
    /// <summary>
    /// There are four mark slots, each a tween paired with the image it shows. SetFishMark loads
    /// the textures, and several fish flags share slot 2 or slot 3, so a flag checked later
    /// overwrites the texture set by an earlier one.
    /// </summary>
    [SerializeField]
    private DOTweenAnimation _landingGroupMarkAni1;
    [SerializeField]
    private RawImage _landingGroupMarkImage1;
    [SerializeField]
    private DOTweenAnimation _landingGroupMarkAni2;
    [SerializeField]
    private RawImage _landingGroupMarkImage2;
    [SerializeField]
    private DOTweenAnimation _landingGroupMarkAni3;
    [SerializeField]
    private RawImage _landingGroupMarkImage3;
    [SerializeField]
    private DOTweenAnimation _landingGroupMarkAni4;
    [SerializeField]
    private RawImage _landingGroupMarkImage4;
    /// <summary>
    /// This lucky box is shown only for lucky fish and is hidden again once ButtonLuckyBox has
    /// drawn its reward.
    /// </summary>
    [SerializeField]
    private DOTweenAnimation _landingGroupLuckyFishBoxAni;

    [SerializeField]
    private Text _fishNameText;

    [SerializeField]
    private GameObject _weightInfoObject;
    [SerializeField]
    private Text _weightInfoText;
    [SerializeField]
    private Text _weightInfoUnitText;
    [SerializeField]
    private GameObject _lengthInfoObject;
    [SerializeField]
    private Text _lengthInfoText;
    [SerializeField]
    private Text _lengthInfoUnitText;

    [SerializeField]
    private GameObject _coinInfoObject;
    [SerializeField]
    private Text _coinInfoText;
    [SerializeField]
    private Text _coinInfoBonusText;
    [SerializeField]
    private GameObject _expInfoObject;
    [SerializeField]
    private Text _expInfoText;
    [SerializeField]
    private Text _expInfoBonusText;
    [SerializeField]
    private GameObject _expInfoGaugeObject;
    [SerializeField]
    private Text _expInfoGaugeLevelText;
    [SerializeField]
    private Image _expInfoGaugeValueImage;

    /// <summary>
    /// SetWolrdRecoder fills this group, but it stays hidden until FinishDirection turns it on.
    /// </summary>
    [SerializeField]
    private GameObject _worldBestInfoGroupObject;
    [SerializeField]
    private RawImage _worldBestInfoPlayerCountry;
    [SerializeField]
    private Text _worldBestInfoPlayerText;
    [SerializeField]
    private Text _worldBestInfoWeightText;
    [SerializeField]
    private Text _worldBestInfoUnitText;

    [SerializeField]
    private Text _expPercentRate;
    [SerializeField]
    private Text _coniPercentRate;

    /// <summary>
    /// Activated together with the new-record mark in SetFishMark.
    /// </summary>
    [SerializeField]
    private GameObject _bestfish;

    private InGame_SceneMain _sceneMain;
    private InGame_FishViewModel _fishVm;
    private InGame_MainViewController _mainVc;
    private InGame_QuestViewController _questVc;
    private TournamentViewModel _tournamentVm;
    private QuestViewModel _questVm;
    private PlayerViewModel _playerVm;
    /// <summary>
    /// Handle of the count-up coroutine, kept so ButtonSkip can stop it before finishing the result
    /// directly.
    /// </summary>
    private Coroutine landingUpAniPlay;

    public Action resetEvent;
    private Action continueEvent;
    private Action retryEvent;

    /// <summary>
    /// Guards AddHaveFish so that repeated Contain taps while the notice is open store the fish
    /// only once. Show resets it for each new result.
    /// </summary>
    private bool isContain;

    /// <summary>
    /// Holds the player level captured before exp is granted in Contain, Sell or Release. Restart
    /// compares it with the current level to decide whether a level-up popup comes first, and
    /// GameStart sets it back to zero.
    /// </summary>
    private int prevUserLevel;

    /// <summary>
    /// These two lists run in parallel: entry i of itemIndex is the item id and entry i of
    /// itemCount is its amount. ButtonLuckyBox fills them, and LuckyItemComplete reads them back
    /// when the reward popup closes.
    /// </summary>
    private List<int> itemIndex = new List<int>();
    private List<int> itemCount = new List<int>();

    /// <summary>
    /// Holds 0, 1 or 2. SetSpecialBuff picks it when the popup opens, and SpecialBuffStart reads it
    /// later, from the popup's callback, to decide which stage buff to start.
    /// </summary>
    private int buffRandomValue;

    /// <summary>
    /// Stores the two sibling view controllers and pulls the scene and view-model instances from
    /// the SimpleIoc default container. Show and everything after it dereference these fields.
    /// </summary>
    public void Construct(InGame_MainViewController mainVc, InGame_QuestViewController questVc) {
        _mainVc = mainVc;
        _questVc = questVc;
        _sceneMain = SimpleIoc.Default.GetInstance<InGame_SceneMain>();
        _fishVm = SimpleIoc.Default.GetInstance<InGame_FishViewModel>();
        _tournamentVm = SimpleIoc.Default.GetInstance<TournamentViewModel>();
        _questVm = SimpleIoc.Default.GetInstance<QuestViewModel>();
        _playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();

    }

    /// <summary>
    /// Wires every button once for the component's lifetime. The Frame2 completion hook is what
    /// chains the frame tween into LandingGroupFrameAniComplete.
    /// </summary>
    void Start() {
        _containButton.onClick.AddListener(ButtonContain);
        _sellButton.onClick.AddListener(ButtonSell);
        _releaseButton.onClick.AddListener(ButtonRelease);
        _skipButton.onClick.AddListener(ButtonSkip);
        _luckeyButton.onClick.AddListener(ButtonLuckyBox);
        _questButton.onClick.AddListener(ButtonQuest);
        _fishTouchButton.onClick.AddListener(ButtonFishTouch);
        _landingGroupFrame2Ani.AddOnComplete(LandingGroupFrameAniComplete);
    }

    /// <summary>
    /// Hides each info panel and action button so the result can be revealed step by step. It also
    /// shows the shared base info UI with its bottom, menu and shop parts switched off.
    /// </summary>
    public override void Show() {
        base.Show();

        _fishNameText.gameObject.SetActive(false);
        _coinInfoObject.SetActive(false);
        _expInfoObject.SetActive(false);
        _expInfoGaugeObject.SetActive(false);
        _weightInfoObject.SetActive(false);
        _lengthInfoObject.SetActive(false);

        _worldBestInfoGroupObject.SetActive(false);

        _luckeyButton.gameObject.SetActive(false);
        _questButton.gameObject.SetActive(false);
        _containButton.gameObject.SetActive(false);
        _sellButton.gameObject.SetActive(false);
        _releaseButton.gameObject.SetActive(false);
        _skipButton.gameObject.SetActive(false);

        _bestfish.gameObject.SetActive(false);

        BF_UiManager.Instance.ShowBaseInfoUi(true);
        BF_UiManager.Instance.baseInfo.SetBottomGroupActive(false);
        BF_UiManager.Instance.baseInfo.SetMenuGroupActive(false);
        BF_UiManager.Instance.baseInfo.SetActiveShopButton(false);

        _landingGroupFrame1Ani.DORestart();
        _landingGroupMarkAni1.gameObject.SetActive(false);
        _landingGroupMarkAni2.gameObject.SetActive(false);
        _landingGroupMarkAni3.gameObject.SetActive(false);
        _landingGroupMarkAni4.gameObject.SetActive(false);

        // The mark tweens are rewound as well as hidden, so SetFishMark's DORestart plays them
        // from their first frame.
        _landingGroupMarkAni1.DORewind();
        _landingGroupMarkAni2.DORewind();
        _landingGroupMarkAni3.DORewind();
        _landingGroupMarkAni4.DORewind();

        // Filled now and again in LandingGroupFrameAniComplete; both calls happen before
        // FinishDirection archives this catch, so the archive read here is the best from earlier
        // catches.
        SetWolrdRecoder();

        isContain = false;
    }

    /// <summary>
    /// Returns the player model to the idle casting animation whenever the screen closes.
    /// </summary>
    public override void Hide() {
        base.Hide();

        BF_Player.Instance.ChangeAnimation(BF_Enum.ePlayerAniType.SYSAFEN_Pc01_Cas_idle_1);
    }

    /// <summary>
    /// Runs when the Frame2 tween completes. It shows the name, weight and length panels plus the
    /// Skip button, and writes zero placeholders and bonus rates before the count-up starts.
    /// </summary>
    private void LandingGroupFrameAniComplete() {
        _fishNameText.gameObject.SetActive(true);

        _weightInfoObject.SetActive(true);
        _lengthInfoObject.SetActive(true);

        _skipButton.gameObject.SetActive(true);

        Debug.LogFormat("[ResultViewController] Fish ID({0})", _fishVm.FishId);
        // The localization key is built from the fish id; for example, fish 12 looks up
        // "tbl_fishInfo_name_12".
        _fishNameText.text = BF_Localization.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _fishVm.FishId));

        LandingGroupCoinInfo();
        LandingGroupExpInfo();
        LandingGroupWeightInfo();
        LandingGroupLengthInfo();
        SetWolrdRecoder();

        // The handle is stored only so ButtonSkip can stop the count-up. During the tutorial the
        // coroutine finishes synchronously and calls FinishDirection straight away.
        landingUpAniPlay = StartCoroutine(StartGroupUpAnimation());
    }

    /// <summary>
    /// Chooses which weight the world-best panel shows: the table record holder's, the current
    /// catch's, or the player's archived best for this fish and map. Each branch also picks the
    /// flag and name that go with that weight; the player's flag comes from the device country. All
    /// weights are converted to the current weight unit and rounded to two decimals.
    /// </summary>
    private void SetWolrdRecoder() {
        tbl_fishInfo fInfo = BF_Table.Instance.GetTblFishInfo(_fishVm.FishId);
        tbl_ai ai = BF_Table.Instance.GetTblAi(fInfo.worldRecordIndex);
        // The record weight is derived from the table weight; for example, a table weight of 2
        // gives 2 × 4.05 = 8.1.
        float worldRecordWeight = fInfo.weight * 4.05f;

        //Record가 있을 때, World Record > Record > Now 
        if (BF_DataManager.Instance.playerData.GetArchiveFish(_fishVm.FishId, LORNEREX.BB_GlobalData.curMapId) != null) {
            if (BF_DataManager.Instance.playerData.GetArchiveFish(_fishVm.FishId, LORNEREX.BB_GlobalData.curMapId).weight < worldRecordWeight) {
                _worldBestInfoPlayerCountry.texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}", ai.country)) as Texture;
                _worldBestInfoPlayerText.text = ai.name;
                _worldBestInfoWeightText.text = BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(worldRecordWeight, LORNEREX.BB_GlobalData.curUnitWeight));
                _worldBestInfoUnitText.text = LORNEREX.BB_GlobalData.curUnitWeight.ToString();
            } else if (BF_DataManager.Instance.playerData.GetArchiveFish(_fishVm.FishId, LORNEREX.BB_GlobalData.curMapId).weight < _fishVm.Weight) {
                _worldBestInfoPlayerCountry.texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}", BF_DeviceLocale.GetCountry())) as Texture;
                _worldBestInfoPlayerText.text = BF_DataManager.Instance.playerData.GetNickName();
                _worldBestInfoWeightText.text = BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_fishVm.Weight, LORNEREX.BB_GlobalData.curUnitWeight));
                _worldBestInfoUnitText.text = LORNEREX.BB_GlobalData.curUnitWeight.ToString();
            } else {
                _worldBestInfoPlayerCountry.texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}", BF_DeviceLocale.GetCountry())) as Texture;
                _worldBestInfoPlayerText.text = BF_DataManager.Instance.playerData.GetNickName();
                _worldBestInfoWeightText.text = BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(BF_DataManager.Instance.playerData.GetArchiveFish(_fishVm.FishId, LORNEREX.BB_GlobalData.curMapId).weight, LORNEREX.BB_GlobalData.curUnitWeight));
                _worldBestInfoUnitText.text = LORNEREX.BB_GlobalData.curUnitWeight.ToString();
            }
        } else if (worldRecordWeight > _fishVm.Weight) {
            _worldBestInfoPlayerCountry.texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}", ai.country)) as Texture;
            _worldBestInfoPlayerText.text = ai.name;
            _worldBestInfoWeightText.text = BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(worldRecordWeight, LORNEREX.BB_GlobalData.curUnitWeight));
            _worldBestInfoUnitText.text = LORNEREX.BB_GlobalData.curUnitWeight.ToString();
        } else {
            _worldBestInfoPlayerCountry.texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}", BF_DeviceLocale.GetCountry())) as Texture;
            _worldBestInfoPlayerText.text = BF_DataManager.Instance.playerData.GetNickName();
            _worldBestInfoWeightText.text = BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_fishVm.Weight, LORNEREX.BB_GlobalData.curUnitWeight));
            _worldBestInfoUnitText.text = LORNEREX.BB_GlobalData.curUnitWeight.ToString();
        }
    }

    /// <summary>
    /// Only stores the landing type in the global data; nothing else in this class reads it back.
    /// </summary>
    public void LandingGroupOpenDirection(BF_Enum.eLandingType _type) {
        LORNEREX.BB_GlobalData.curLandingType = _type;
    }

    /// <summary>
    /// The coin text stays at 0 until FinishDirection writes the real gold. The bonus is (1 + badge
    /// goldUp + 0.1 if the stage coin buff is active) × 100; for example, goldUp 0.2 with the buff
    /// gives about 130%.
    /// </summary>
    private void LandingGroupCoinInfo() {
        _coinInfoText.text = "0";
        float goldUpValue = 0f;

        float buffCoinValue = 0;

        // A negative badge index leaves goldUp at 0, so no badge record is read.
        if (_playerVm.GetUseBadge() >= 0) {
            goldUpValue = _playerVm.GetUseBadgeRecord().goldUp;
        }

        if (BF_DataManager.Instance.playerData.GetStageBuffCoin(LORNEREX.BB_GlobalData.curMapId)) {
            buffCoinValue = 0.1f;
        }

        float percent = (1 + goldUpValue + buffCoinValue) * 100;
        _coinInfoBonusText.text = string.Format("{0}%", percent);
    }

    /// <summary>
    /// Works like the coin bonus, summing three optional extras: the worn exp capsule's expUp, 0.1
    /// for the stage exp buff, and the TShirtBack sponsor's expUp. For example, a capsule of 0.5
    /// alone shows about 150%.
    /// </summary>
    private void LandingGroupExpInfo() {
        _expInfoText.text = "0";

        float expCapsule = 0f;
        float buffExpValue = 0f;
        float expSponsor = 0f;

        if (_playerVm.GetUseExpCapsule()) {
            expCapsule = _playerVm.GetWearExpCapsuleRecord().expUp;
        }

        if (BF_DataManager.Instance.playerData.GetStageBuffExp(LORNEREX.BB_GlobalData.curMapId)) {
            buffExpValue = 0.1f;
        }

        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtBack) >= 0) {
            expSponsor = _playerVm.GetUseSponsorRecord(BF_Enum.eSponsorType.TShirtBack).expUp;
        }

        float percent = (1+ expCapsule + buffExpValue + expSponsor) * 100;
        _expInfoBonusText.text = string.Format("{0}%", percent);
    }

    /// <summary>
    /// Draws the final, non-animated gauge after FinishDirection. The total is the exp this fish
    /// grants plus the player's stored exp. That exp is not yet added to player data (Contain, Sell
    /// and Release add it later), so this previews the level the player will reach.
    /// </summary>
    private void LandingGroupExpGauge() {
        int playerLevel = BF_DataManager.Instance.playerData.GetLevel();

        var totalExp = BF_Singleton<InGame_Equation>.Instance.GetExpData(
            _fishVm.FishId,
            _fishVm.Level,
            BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.GetStageBuffExp(LORNEREX.BB_GlobalData.curMapId),
            0,
            _playerVm.GetExpByCapsule(),
            _playerVm.GetExpBySponsor())
            + BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.GetExp();

        //level check
        playerLevel = GetLandingCompleteExpAndLevel(playerLevel, totalExp);

        float expNum = 0f;
        tbl_user currLevelUserRecord = BF_Table.Instance.GetTblUser(playerLevel);

        // At level 60 and above, the gauge is full and shows MAX instead of a percentage.
        if (playerLevel >= 60)
        {
            _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", playerLevel, "MAX");
            _expInfoGaugeValueImage.fillAmount = 1f;
            return;
        }

        //현재 exp측정

        if (playerLevel > 1) {
            int prvTotalExp = BF_Table.Instance.GetTblUser(playerLevel - 1).exp_total;
            var currLevelExp = currLevelUserRecord.exp; // // 현재 레벨 업그레이드 exp

            expNum = (totalExp - prvTotalExp) / (float)(currLevelExp);
        }
        else {
            expNum = totalExp / (float)(BF_Table.Instance.GetTblUser(playerLevel).exp);
        }

        //.005 floor
        if (expNum <= 0)
        {
            _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", playerLevel, string.Format("{0:0.##}%", expNum * 100));
        }
        else if (BF_DataManager.Instance.playerData.GetLevel() == 60)
        {
            _expInfoGaugeLevelText.text = string.Format("{0}", "MAX");
        }
        else
        {
            _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", playerLevel, string.Format("{0:00.##}%", ((expNum * 100) - 0.005f)));
        }

        _expInfoGaugeValueImage.fillAmount = expNum;
    }


    /// <summary>
    /// Raises the level while the total reaches the current level's cumulative threshold, and
    /// returns 60 as soon as 60 is reached. For example, starting at level 3 with exp_total(3)=150,
    /// exp_total(4)=220, exp_total(5)=300 and a total of 230, it steps to 4, then 5, and returns 5.
    /// </summary>
    private int GetLandingCompleteExpAndLevel(int _level, int _totalexp)
    {
        var userRecord = BF_Table.Instance.GetTblUser(_level);

        while (_totalexp >= userRecord.exp_total)
        {
            _level += 1;

            if (_level >= 60)
            {
                return 60;
            }

            userRecord = BF_Table.Instance.GetTblUser(_level);
        }

        return _level;
    }


    /// <summary>
    /// Zero placeholder plus the current weight unit label. The coroutine and FinishDirection later
    /// overwrite both.
    /// </summary>
    private void LandingGroupWeightInfo() {
        _weightInfoText.text = "0";
        _weightInfoUnitText.text = LORNEREX.BB_GlobalData.curUnitWeight.ToString();

    }

    /// <summary>
    /// Uses curUnitLength for the label, whereas the coroutine and FinishDirection later write
    /// curUnitLengthFish into the same text.
    /// </summary>
    private void LandingGroupLengthInfo() {
        _lengthInfoText.text = "0";
        _lengthInfoUnitText.text = LORNEREX.BB_GlobalData.curUnitLength.ToString();
    }

    /// <summary>
    /// During the tutorial it skips straight to FinishDirection. Otherwise it counts weight and
    /// length up in small steps, then runs the exp gauge up with level rollovers, waiting 0.01 s
    /// between steps, and calls FinishDirection when done. ButtonSkip may stop it at any yield.
    /// </summary>
    private IEnumerator StartGroupUpAnimation() {
        if (InGame_TutorialFsm.IsPlaying()) {
            FinishDirection();
            yield break;
        }

        int curLevel = BF_DataManager.Instance.playerData.GetLevel();

        // totalExp is the player's current exp plus the fish's exp, so the gauge animates from
        // curexp up to that combined value.
        var totalExp = BF_Singleton<InGame_Equation>.Instance.GetExpData(
            this._fishVm.FishId,
            this._fishVm.Level,
            BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.GetStageBuffExp(LORNEREX.BB_GlobalData.curMapId),
            0,
            _playerVm.GetExpByCapsule(),
            _playerVm.GetExpBySponsor())
            + BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.GetExp();

        float curexp = BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.GetExp();

        _weightInfoUnitText.text = LORNEREX.BB_GlobalData.curUnitWeight.ToString();
        _lengthInfoUnitText.text = LORNEREX.BB_GlobalData.curUnitLengthFish.ToString();

        BF_Sound.Instance.PlayEffect("FX_UI_Count");

        float weight = 0f;
        float length = 0f;

        // Each pass adds a sixtieth, and Mathf.Min clamps the last step to the exact value; for
        // example, a weight of 3 advances by 0.05. A zero weight skips the loop entirely.
        float weightUnit = _fishVm.Weight / 60f;
        float lengthUnit = _fishVm.Length / 60f;
        
        while (weight < _fishVm.Weight || _fishVm.Length < length) {
            weight = Mathf.Min(weight + weightUnit, _fishVm.Weight);
            length = Mathf.Min(length + lengthUnit, _fishVm.Length);

            _weightInfoText.text = BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(weight, LORNEREX.BB_GlobalData.curUnitWeight));
            _lengthInfoText.text = BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(length, LORNEREX.BB_GlobalData.curUnitLengthFish));
            yield return new WaitForSeconds(0.01f);
        }

        tbl_user currLevelUserRecord = BF_Table.Instance.GetTblUser(curLevel);

        // The step is a hundredth of the combined total, not of the gained exp. For example, with
        // current exp 1000 and fish exp 100, the total is 1100 and the step is 11, so the gauge
        // moves in about 10 steps.
        float expUnit = totalExp / 100f;

        while (curexp < totalExp) {
            if (curLevel >= 60)
            {
                _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", curLevel, "MAX");
                _expInfoGaugeValueImage.fillAmount = 1f;
                break;
            }

            curexp += expUnit;

            // A ratio above 1 means curexp has passed the current level's cumulative threshold,
            // and the integer part is added to the level. For example, curexp 160 against
            // exp_total 150 gives 1.07, which is one level up.
            float imageExp = curexp / currLevelUserRecord.exp_total;
            if (imageExp > 1) {
                curLevel += (int)imageExp;

                // Only an exact 60 stops the loop here; the check at the top of the next pass
                // catches higher values.
                if (curLevel == 60)
                {
                    _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", curLevel, "MAX");
                    _expInfoGaugeValueImage.fillAmount = 1f;
                    break;
                }

                currLevelUserRecord = BF_Table.Instance.GetTblUser(curLevel);
            }

            // Progress within the level is computed the same way as in LandingGroupExpGauge,
            // including the 0.005 display adjustment.
            if (curLevel > 1) {
                int prvTotalExp = BF_Table.Instance.GetTblUser(curLevel - 1).exp_total;
                int currLevelExp = currLevelUserRecord.exp; // // 현재 레벨 업그레이드 exp

                imageExp = (curexp - prvTotalExp) / (float)(currLevelExp);
            }
            else {
                imageExp = curexp / (float)(BF_Table.Instance.GetTblUser(curLevel).exp);
            }

            //.005 floor
            if (imageExp <= 0)
            {
                _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", curLevel, string.Format("{0:0.##}%", imageExp * 100));
            }
            else
            {
                _expInfoGaugeLevelText.text = string.Format("Lv.{0}({1})", curLevel, string.Format("{0:00.##}%", ((imageExp * 100) - 0.005f)));
            }

            _expInfoGaugeValueImage.fillAmount = imageExp;
            yield return new WaitForSeconds(0.01f);
        }

        FinishDirection();
    }

    /// <summary>
    /// Reached from the end of the coroutine, from the tutorial shortcut, or from ButtonSkip, which
    /// stops the coroutine first so this runs once per result. SetFishMark runs before
    /// AddArchiveFish, so the new-record test compares against the best from earlier catches.
    /// </summary>
    private void FinishDirection() {
        tbl_fishInfo fInfo = BF_Table.Instance.GetTblFishInfo(_fishVm.FishId);
        tbl_fishStatus fStatus = BF_Table.Instance.GetTblFishStatus(fInfo.statusType + _fishVm.Level);
        SetFishMark();

        // Counted each time a result finishes, keyed by the current world map index.
        _questVm.AddWorldMapRewardCount(LORNEREX.BB_GlobalData.curWorldMapIndex);

        // 코인과 경험치 재산정
        _coinInfoObject.SetActive(true);
        _expInfoObject.SetActive(true);
        _expInfoGaugeObject.SetActive(true);
        // Shows only the exp granted by this fish, without the player's existing exp, using the
        // same inputs the Contain and Sell buttons use.
        _expInfoText.text = BF_Singleton<InGame_Equation>.Instance.GetExpData(
                    _fishVm.FishId,
                    _fishVm.Level,
                    BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.GetStageBuffExp(LORNEREX.BB_GlobalData.curMapId),
                    0,
                    _playerVm.GetExpByCapsule(),
                    _playerVm.GetExpBySponsor()).ToString();

        _coinInfoText.text = BF_Singleton<InGame_Equation>.Instance.GetGoldData(
                    this._fishVm.FishId,
                    this._fishVm.Level,
                    BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.GetStageBuffCoin(LORNEREX.BB_GlobalData.curMapId),
                    0,
                    _playerVm.GetGoldBySponsor(),
                    _playerVm.GetItemBadgeList().Count).ToString();

        // The catch is archived here, before the player chooses Contain, Sell or Release, so every
        // finished result updates the archive.
        BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.AddArchiveFish(
          _fishVm.FishId,
          LORNEREX.BB_GlobalData.curMapId,
          _playerVm.GetUseLure(),
          _fishVm.Level,
          _fishVm.Length,
          _fishVm.Weight,
          0
          );

        // The exact final values replace whatever the count-up had reached, which matters when
        // Skip cut the count short.
        _weightInfoText.text = BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_fishVm.Weight, LORNEREX.BB_GlobalData.curUnitWeight));
        _lengthInfoText.text = BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(_fishVm.Length, LORNEREX.BB_GlobalData.curUnitLengthFish));
        _weightInfoUnitText.text = LORNEREX.BB_GlobalData.curUnitWeight.ToString();
        _lengthInfoUnitText.text = LORNEREX.BB_GlobalData.curUnitLengthFish.ToString();

        // Recomputes the gauge statically, overwriting the coroutine's last frame or filling it in
        // when the count was skipped.
        LandingGroupExpGauge();

        //퀘스트 확인
        if (_fishVm.isQuestFish) {
            for (int i = 0; i < 3; i++) {
                _questVm.AddScenarioMissionFishCount(LORNEREX.BB_GlobalData.curMapId, i, _fishVm.FishId, _fishVm.Weight, _fishVm.Length);
            }

            _questVm.AddRepeatMissionCount(LORNEREX.BB_GlobalData.curMapId, _fishVm.FishId, _fishVm.Weight, _fishVm.Length);
            _questButton.gameObject.SetActive(true);

        _questVm.AddFinalMissionCount(LORNEREX.BB_GlobalData.curMapId, this._fishVm.FishId);
		_questVm.AddLicenseMissionCount(LORNEREX.BB_GlobalData.curWorldMapIndex, _fishVm.FishId);
        }

        // During a tournament the catch is recorded there and the quest button is hidden;
        // otherwise the quest button is shown whether or not this is a quest fish.
        if (_tournamentVm.IsPlaying()) {
            _questButton.gameObject.SetActive(false);
            this._tournamentVm.AddLandingFish(
                this._fishVm.FishId,
                this._fishVm.Length,
                this._fishVm.Weight);
        }
        else {
            _questButton.gameObject.SetActive(true);
        }

        // The lucky box button is shown on every finished result.
        _luckeyButton.gameObject.SetActive(true);

        BF_Sound.Instance.StopEffect("FX_UI_Count");
        BF_Sound.Instance.PlayEffect("FX_UI_Mark");
        _containButton.gameObject.SetActive(true);
        _sellButton.gameObject.SetActive(true);
        _releaseButton.gameObject.SetActive(true);
        _worldBestInfoGroupObject.SetActive(true);
        // Skip is hidden once the result is complete, so it cannot trigger FinishDirection a
        // second time.
        _skipButton.gameObject.SetActive(false);

        // A special fish also opens the buff popup, whose confirmation starts a timed stage buff.
        if (_fishVm.isSpecialFish) {
            SetSpecialBuff();
        }
    }

    /// <summary>
    /// Hides and rewinds every mark before enabling the ones this fish earns. Slot 2 shows BigFish
    /// over BigBass when both apply, and slot 3 ends with the last true flag among lucky, special
    /// and boss.
    /// </summary>
    private void SetFishMark() {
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
        _landingGroupLuckyFishBoxAni.gameObject.SetActive(false);

        // A new record means no archive entry yet, or an archived weight below this catch.
        if (BF_DataManager.Instance.playerData.GetArchiveFish(_fishVm.FishId, LORNEREX.BB_GlobalData.curMapId) == null ||
            BF_DataManager.Instance.playerData.GetArchiveFish(_fishVm.FishId, LORNEREX.BB_GlobalData.curMapId).weight < _fishVm.Weight) {
            _bestfish.SetActive(true);
            _landingGroupMarkAni1.gameObject.SetActive(true);
            _landingGroupMarkImage1.texture = Resources.Load("Texture/UI/Common/SYSAFEN_Ingame_Mark_NewRecord") as Texture;
            _landingGroupMarkAni1.DORestart();
        }

        if (_fishVm.isBigBass) {
            _landingGroupMarkAni2.gameObject.SetActive(true);
            _landingGroupMarkImage2.texture = Resources.Load("Texture/UI/Common/SYSAFEN_Ingame_Mark_BigBass") as Texture;
            _landingGroupMarkAni2.DORestart();
        }

        if (_fishVm.isBigFish) {
            _landingGroupMarkAni2.gameObject.SetActive(true);
            _landingGroupMarkImage2.texture = Resources.Load("Texture/UI/Common/SYSAFEN_Ingame_Mark_BigFish") as Texture;
            _landingGroupMarkAni2.DORestart();
        }

        if (_fishVm.isLuckyFish) {
            _landingGroupMarkAni3.gameObject.SetActive(true);

            _landingGroupLuckyFishBoxAni.gameObject.SetActive(true);

            _landingGroupMarkImage3.texture = Resources.Load("Texture/UI/Common/SYSAFEN_Ingame_Mark_LuxkyFish") as Texture;
            _landingGroupMarkAni3.DORestart();

            _landingGroupLuckyFishBoxAni.DORestart();
        }

        if (_fishVm.isSpecialFish) {
            _landingGroupMarkAni3.gameObject.SetActive(true);
            _landingGroupMarkImage3.texture = Resources.Load("Texture/UI/Common/SYSAFEN_Ingame_Mark_SpecialFish") as Texture;
            _landingGroupMarkAni3.DORestart();
        }

        if (_fishVm.isBossFish) {
            _landingGroupMarkAni3.gameObject.SetActive(true);
            _landingGroupMarkImage3.texture = Resources.Load("Texture/UI/Common/SYSAFEN_Ingame_Mark_BOSS") as Texture;
            _landingGroupMarkAni3.DORestart();
        }

        if (_fishVm.isQuestFish) {
            _landingGroupMarkAni4.gameObject.SetActive(true);
            _landingGroupMarkImage4.texture = Resources.Load("Texture/UI/Common/SYSAFEN_Ingame_Mark_Quest") as Texture;
            _landingGroupMarkAni4.DORestart();
        }
    }

    /// <summary>
    /// Draws one lucky reward by weight. The rate list entries become the probabilities, and the
    /// index BF_Util.ProbabilityRandom returns selects from the item and count lists at the same
    /// position. The draw is granted only when the popup calls LuckyItemComplete, and the box tween
    /// is then hidden.
    /// </summary>
    private void ButtonLuckyBox() {
        itemIndex.Clear();
        itemCount.Clear();

        // The rate and count lists are read at the same indexes as luckyItemList, so all three are
        // expected to be the same length.
        var arrayProbability = new float[(BF_Table.Instance.GetTblFishInfo(this._fishVm.FishId).luckyItemList.Length)];

        for (int i = 0; i < BF_Table.Instance.GetTblFishInfo(this._fishVm.FishId).luckyItemList.Length; i++) {
            arrayProbability[i] = BF_Table.Instance.GetTblFishInfo(this._fishVm.FishId).luckyItemRateList[i];
        }

        int normalIndex = BF_Util.ProbabilityRandom(arrayProbability);
        itemIndex.Add(BF_Table.Instance.GetTblFishInfo(this._fishVm.FishId).luckyItemList[normalIndex]);
        itemCount.Add(BF_Table.Instance.GetTblFishInfo(this._fishVm.FishId).luckyItemCountList[normalIndex]);

        BF_PopupManager.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1, BF_Localization.Instance.GetTextCommon("Common_Title_Reward_L"), BF_Localization.Instance.GetTextPopup("Popup_Reward_Info"), itemIndex, itemCount, LuckyItemComplete, true);

        _landingGroupLuckyFishBoxAni.DORewind();
        _landingGroupLuckyFishBoxAni.gameObject.SetActive(false);
    }

    /// <summary>
    /// Routes each reward by id. Ids 800 to 1600 are sponsor items, placed into a slot by their
    /// table type 8 to 15; other types are not added. Id 0 adds gold, -1 adds diamonds and -2 adds
    /// exp; anything else goes to the general item list. For example, id 0 with count 500 calls
    /// AddGold(500). Player data is saved afterward.
    /// </summary>
    public void LuckyItemComplete() {

        for (int i = 0; i < itemIndex.Count; i++) {
            if (itemIndex[i] >= 800 && itemIndex[i] <= 1600) {
                var tableItemData = BF_Table.Instance.GetTblSponsor(itemIndex[i]);

                if (tableItemData.type == 8) {
                    _playerVm.AddSponsorItem(BF_Enum.eSponsorType.Cap, itemIndex[i]);
                }
                else if (tableItemData.type == 9) {
                    _playerVm.AddSponsorItem(BF_Enum.eSponsorType.Sunglasses, itemIndex[i]);
                }
                else if (tableItemData.type == 10) {
                    _playerVm.AddSponsorItem(BF_Enum.eSponsorType.TShirtFront, itemIndex[i]);
                }
                else if (tableItemData.type == 11) {
                    _playerVm.AddSponsorItem(BF_Enum.eSponsorType.TShirtBack, itemIndex[i]);
                }
                else if (tableItemData.type == 12) {
                    _playerVm.AddSponsorItem(BF_Enum.eSponsorType.Arm, itemIndex[i]);
                }
                else if (tableItemData.type == 13) {
                    _playerVm.AddSponsorItem(BF_Enum.eSponsorType.PantsFront, itemIndex[i]);
                }
                else if (tableItemData.type == 14) {
                    _playerVm.AddSponsorItem(BF_Enum.eSponsorType.PantsBack, itemIndex[i]);
                }
                else if (tableItemData.type == 15) {
                    _playerVm.AddSponsorItem(BF_Enum.eSponsorType.Boat, itemIndex[i]);
                }
            }
            // 보상 지급
            else if (itemIndex[i] >= -2 && itemIndex[i] <= 0) {
                if (itemIndex[i] == 0) {
                    BF_DataManager.Instance.playerData.AddGold(itemCount[i]);
                }
                else if (itemIndex[i] == -1) {
                    BF_DataManager.Instance.playerData.AddDiamond(itemCount[i]);
                }
                else if (itemIndex[i] == -2) {
                    BF_DataManager.Instance.playerData.AddExp(itemCount[i]);
                }
            }
            else {
                _playerVm.AddItem(itemIndex[i], itemCount[i]);
            }
        }
        BF_DataManager.Instance.SavePlayerLocalData();
    }

    #region 버튼 기능
    /// <summary>
    /// A full aquarium shows a notice and returns before anything is granted or counted. Otherwise
    /// the level is captured, exp is added, and a notice opens that calls Restart.
    /// </summary>
    private void ButtonContain() {
        BF_Sound.Instance.PlayEffect("FX_UI_Button");
        //먼저 어항 수용공간 비어 있는지 체크하고 꽉했으면 채우라고 메세지 보내기
        var checkValue = BF_DataManager.Instance.playerData.CheckExistEmptyAquarium();

        if (!checkValue) {
            BF_PopupManager.Instance.OpenNotice(BF_Enum.ePopupType.Notice1,
                    BF_Localization.Instance.GetTextCommon("Common_Notify_L"),
                    BF_Localization.Instance.GetTextPopup("Popup_Aquarium_Full_Contain_Info"));

            return;
        }

        // Captured before AddExp so Restart can detect a level-up caused by this grant.
        prevUserLevel = BF_DataManager.Instance.playerData.GetLevel();
        BF_Analytics.Instance.AdbrixRetention("ADDlanding");
        CheckLeaderboard();
        AddLandingCountForAdMob();

        int totalExp = BF_Singleton<InGame_Equation>.Instance.GetExpData(
            _fishVm.FishId,
            _fishVm.Level,
            BF_Singleton<BF_DataManager>.Instance.playerData.GetStageBuffExp(LORNEREX.BB_GlobalData.curMapId),
            0,
            _playerVm.GetExpByCapsule(),
            _playerVm.GetExpBySponsor());

        BF_Singleton<BF_DataManager>.Instance.playerData.AddExp(totalExp);

        BF_PopupManager.Instance.OpenNotice(BF_Enum.ePopupType.Notice1,
                BF_Localization.Instance.GetTextCommon("Common_Notify_L"),
                BF_Localization.Instance.GetTextPopup("Popup_Contain_Info"),
                Restart);

        _questVm.AddScenarioMissionFuncCount(LORNEREX.BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncContain);

        // The stored fish carries the gold value computed at the moment of containing, using the
        // same inputs the Sell button uses.
        if (isContain == false) {
            isContain = true;
            BF_Singleton<BF_DataManager>.Instance.playerData.AddHaveFish(
                _fishVm.FishId,
                LORNEREX.BB_GlobalData.curMapId,
                _playerVm.GetUseLure(),
                _fishVm.Level,
                _fishVm.Length,
                _fishVm.Weight,
                0,
                BF_Singleton<InGame_Equation>.Instance.GetGoldData(
                    _fishVm.FishId,
                    _fishVm.Level,
                    BF_Singleton<BF_DataManager>.Instance.playerData.GetStageBuffCoin(LORNEREX.BB_GlobalData.curMapId),
                    0,
                    _playerVm.GetGoldBySponsor(),
                    _playerVm.GetItemBadgeList().Count));
        }
    }
    /// <summary>
    /// Release uses its own exp formula. The base exp is the fish status row's rewardExp plus
    /// (int)(saveWeight × level), and the amount granted is (int)(exp × percent × 1.5). For
    /// example, rewardExp 40, saveWeight 2.5 and level 4 give 50; with a 0.2 capsule, 50 × 1.2 ×
    /// 1.5 = 90.
    /// </summary>
    private void ButtonRelease() {
        BF_Sound.Instance.PlayEffect("FX_UI_Button");

        prevUserLevel = BF_DataManager.Instance.playerData.GetLevel();
        BF_Analytics.Instance.AdbrixRetention("FREElanding");
        CheckLeaderboard();
        AddLandingCountForAdMob();

        bool rewardToken = false;

        tbl_fishInfo fInfo = BF_Table.Instance.GetTblFishInfo(_fishVm.FishId);
        tbl_fishStatus fStatus = BF_Table.Instance.GetTblFishStatus(fInfo.statusType + _fishVm.Level);

        float exp = fStatus.rewardExp + (int)(BF_Singleton<InGame_Equation>.Instance.saveWeight * (float)(_fishVm.Level));
        float promotion = 0f;
        float capsule = 0f;
        if (_playerVm.GetUseExpCapsule()) {
            capsule = _playerVm.GetWearExpCapsuleRecord().expUp;
        }

        if (rewardToken == true) {
            promotion = 1f;
        }

        float buff = 0f;
        int sponIndex = _playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtBack);

        // The TShirtBack bonus applies only for a positive sponsor index whose item count is still
        // below the table's duraction value.
        if (sponIndex > 0) {
            ItemInfo itemInfo = _playerVm.GetSponsorItem(BF_Enum.eSponsorType.TShirtBack, sponIndex);
            tbl_sponsor sponsorInfo = BF_Table.Instance.GetTblSponsor(sponIndex);
            if (itemInfo.itemCount < sponsorInfo.duraction) {
                buff = sponsorInfo.expUp;
            }
        }

        float percent = 1f + capsule + promotion + buff;

        var releaseExp = (int)(exp * percent * 1.5f);
        BF_PopupManager.Instance.OpenNotice(
            BF_Enum.ePopupType.Notice1,
           BF_Localization.Instance.GetTextCommon("Common_Notify_L"),
            string.Format(BF_Localization.Instance.GetTextPopup("Popup_Release_Info"), 50, exp * percent, 0.5f * exp),
            this.Restart
        );
        
        BF_DataManager.Instance.playerData.AddExp(releaseExp);

        _questVm.AddScenarioMissionFuncCount(LORNEREX.BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncRelease);
    }

    /// <summary>
    /// Sell adds both exp and gold directly, then lists them in a reward popup that calls Restart.
    /// Gold is also counted toward scenario missions.
    /// </summary>
    private void ButtonSell() {
        BF_Sound.Instance.PlayEffect("FX_UI_Button");

        prevUserLevel = BF_DataManager.Instance.playerData.GetLevel();

        BF_Analytics.Instance.AdbrixRetention("SELLlanding");
        CheckLeaderboard();
        AddLandingCountForAdMob();

        var exp = BF_Singleton<InGame_Equation>.Instance.GetExpData(
            _fishVm.FishId,
            _fishVm.Level,
            BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.GetStageBuffExp(LORNEREX.BB_GlobalData.curMapId),
            0,
            _playerVm.GetExpByCapsule(),
            _playerVm.GetExpBySponsor()
            );
        var gold = BF_Singleton<InGame_Equation>.Instance.GetGoldData(
            _fishVm.FishId,
            _fishVm.Level,
            BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.GetStageBuffCoin(LORNEREX.BB_GlobalData.curMapId),
            0,
            _playerVm.GetGoldBySponsor(),
            _playerVm.GetItemBadgeList().Count);

        BF_Singleton<BF_DataManager>.Instance.playerData.AddExp(exp);
        BF_Singleton<BF_DataManager>.Instance.playerData.AddGold(gold);

        List<int> tempArrayId = new List<int>();
        List<int> tempArrayCount = new List<int>();

        // Ids 0 and -2 are the same gold and exp ids that LuckyItemComplete uses.
        tempArrayId.Add(0); //골드
        tempArrayId.Add(-2);                       //경험치

        tempArrayCount.Add(gold);
        tempArrayCount.Add(exp);

        BF_PopupManager.Instance.OpenExpReward(BF_Enum.ePopupType.ItemReward2, BF_Localization.Instance.GetTextCommon("Common_Title_Sell_L"), BF_Localization.Instance.GetTextPopup("Popup_Sell_Info"), tempArrayId, tempArrayCount, this.Restart);

        _questVm.AddScenarioMissionGoldCount(LORNEREX.BB_GlobalData.curMapId, gold);
        _questVm.AddScenarioMissionFuncCount(LORNEREX.BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncSell);
    }

    /// <summary>
    /// The score is the truncated thousandth of the fish's statusType; for example, 3000 gives 3,
    /// and anything under 1000 gives 0. It is added to the stored running total, and the total is
    /// submitted to the first leaderboard id only while the player is logged in.
    /// </summary>
    private void CheckLeaderboard() {
        Debug.Log("Check Leaderboard");
        int fishIndex = _fishVm.FishId;
        int statusType = BF_Table.Instance.GetTblFishInfo(fishIndex).statusType;
        int score = (int)(statusType * 0.001f);
        BF_DataManager.Instance.playerData.leaderboardScore += score;
        Debug.Log("Check Leaderboard fishIndex: " + fishIndex + " score: " + score + " leaderboardScore: " + BF_DataManager.Instance.playerData.leaderboardScore);

        if (BF_Platform.Instance.IsLogin()) {
            string leaderboardID = BF_Define.aSYSAFENLeaderBoardID[0];
            BF_Platform.Instance.SubmitScore(leaderboardID, BF_DataManager.Instance.playerData.leaderboardScore, null, null);
        }
    }

    /// <summary>
    /// Skip is visible only after StartCoroutine has been called, so landingUpAniPlay is set
    /// whenever this runs.
    /// </summary>
    private void ButtonSkip() {
        StopCoroutine(landingUpAniPlay);
        FinishDirection();
    }

    /// <summary>
    /// Plays only the struggle animation, its sound, the camera water-drop effect and the player's
    /// reaction animation; no game data changes.
    /// </summary>
    private void ButtonFishTouch() {
        FishShoalController _shoalController = SimpleIoc.Default.GetInstance<FishShoalController>();
        _shoalController.ChangeAni(BF_Enum.eFishAniType.f_struggle00);

        BF_Sound.Instance.PlayEffect("FX_Fish_Struggle");
        BF_Singleton_MonoBehaviour<BF_Camera>.Instance.CameWaterDropEffectPlay();
        BF_Player.Instance.ChangeAnimation(BF_Enum.ePlayerAniType.SYSAFEN_Pc01_Fig_landing_4_Reaction);

    }

    private void ButtonQuest() {
        BF_Sound.Instance.PlayEffect("FX_UI_Button");

        _questVc.Show();
    }

    #endregion

    /// <summary>
    /// Callback for the Contain, Release and Sell popups. If the grant raised the level, the
    /// level-up popup opens first and GameStart runs when it closes; otherwise GameStart runs at
    /// once.
    /// </summary>
    public void Restart() {
        if (BF_DataManager.Instance.playerData.GetLevel() > prevUserLevel) {
            BF_PopupManager.Instance.OpenLevelUp(
                BF_Enum.ePopupType.LevelUp,
                BF_Localization.Instance.GetTextCommon("Common/Common_Notify_L"),
                BF_DataManager.Instance.playerData.GetLevel(),
                this.GameStart
            );
        }
        else {
            GameStart();
        }
    }
    /// <summary>
    /// Consumes the worn capsules and takes one use from each worn sponsor slot with a positive
    /// index. It then saves and hides the base info UI. During the tutorial it only advances the
    /// tutorial state machine; otherwise it hides this screen, resets the main view and the scene,
    /// and shows an ad reserved by AddLandingCountForAdMob.
    /// </summary>
    public void GameStart() {
        _playerVm.SubitemsDuringFighting(_playerVm.GetWearAttackCapsule(), _playerVm.GetWearSpeedCapsule(), _playerVm.GetWearExpCapsule());

        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Cap) > 0) {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.Cap);
        }

        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Arm) > 0) {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.Arm);
        }

        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.PantsBack) > 0) {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.PantsBack);
        }

        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.PantsFront) > 0) {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.PantsFront);
        }

        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtBack) > 0) {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.TShirtBack);
        }

        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtFront) > 0) {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.TShirtFront);
        }

        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Sunglasses) > 0) {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.Sunglasses);
        }

        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Boat) > 0) {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.Boat);
        }

        prevUserLevel = 0;
        BF_DataManager.Instance.SavePlayerLocalData();

        BF_UiManager.Instance.ShowBaseInfoUi(false);
        BF_UiManager.Instance.baseInfo.SetActiveShopButton(true);
        BF_Sound.Instance.StopEffect("FX_UI_Count_Result");

        if (InGame_TutorialFsm.IsPlaying()) {
            (_mainVc.GetFsm() as InGame_TutorialFsm).ChangeState(InGame_TutorialFsm.FsmState.SuccessAfterReady);
        }
        else {

            Hide();
            _mainVc.SetDefault();
            _sceneMain.ResetGame();

            // The reservation is cleared before the ad is shown, so each reservation opens at most
            // one interstitial.
            if (BF_CombineAds.Instance.GetReservationAdMob()) {
                Debug.Log("[InGame_ResultViewController] GameStart BF_CombineAds.Instance.GetReservationAdMob = true");
                BF_CombineAds.Instance.SetReservationAdMob(false);
                BF_App.Instance.CheckOpenAdMobInterstitialAd();
            }

        }
    }

    /// <summary>
    /// Picks 0 for XP, 1 for gold or 2 for lucky chance with equal inclusive range, and builds the
    /// matching message and icon. It then instantiates the popup under the canvas found by name,
    /// resets its local transform, and passes SpecialBuffStart as the confirm callback.
    /// </summary>
    public void SetSpecialBuff() {
        buffRandomValue = 0;
        buffRandomValue = BF_Util.RandomRangeInclusive(0, 2);

        string buffMsg = string.Empty;
        Texture2D buffTexture;

        if (buffRandomValue == 0) {
            buffMsg = string.Format("{0} + 10%", "XP");
            buffTexture = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_exp");
        }
        else if (buffRandomValue == 1) {
            buffMsg = string.Format("{0} + 10%", BF_Localization.Instance.GetTextCommon("Common_Title_GoldGain_L"));
            buffTexture = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_coin");
        }
        else {
            buffMsg = string.Format("{0} + 10%", BF_Localization.Instance.GetTextCommon("Common_Title_LuckyFishChance_L"));
            buffTexture = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_lucky");
        }

        var specialPopup = Instantiate(Resources.Load<GameObject>("Prefabs/0_Pool/UI/BigBass/Common/Popup_SpecialFish"));

        specialPopup.transform.SetParent(GameObject.Find("BF_Canvas_Overlay").transform);
        specialPopup.transform.localPosition = Vector3.zero;
        specialPopup.transform.localRotation = Quaternion.identity;
        specialPopup.transform.localScale = Vector3.one;

        Popup_SpecialFish popupSpecialFish = specialPopup.GetComponent<Popup_SpecialFish>();

        popupSpecialFish.SetSpacialFishBuff(buffMsg, buffTexture, SpecialBuffStart);
    }

    /// <summary>
    /// Starts the timed stage buff for the current map that matches the stored buffRandomValue; any
    /// value other than 0 or 1 selects the lucky buff.
    /// </summary>
    public void SpecialBuffStart() {
        if (buffRandomValue == 0) {
            BF_DataManager.Instance.playerData.SetStageBuffExpTime(LORNEREX.BB_GlobalData.curMapId);
        }
        else if (buffRandomValue == 1) {
            BF_DataManager.Instance.playerData.SetStageBuffCoinTime(LORNEREX.BB_GlobalData.curMapId); ;
        }
        else {
            BF_DataManager.Instance.playerData.SetStageBuffLuckyTime(LORNEREX.BB_GlobalData.curMapId);
        }
    }

    /// <summary>
    /// At or above the level threshold, each landing increments the counter. When it reaches the
    /// maximum, the counter resets and an ad is reserved for GameStart. Below the threshold only
    /// the optional callback runs, and callers here pass none.
    /// </summary>
    public void AddLandingCountForAdMob(System.Action _did = null) {
        if (BF_Define.ENABLE_ADMOB_PLAYER_LEVEL <= BF_DataManager.Instance.playerData.GetLevel()) {
            BF_DataManager.Instance.landingCountForAdMob++;

            if (BF_Define.MAX_ADMOB_LANDING_COUNT <= BF_DataManager.Instance.landingCountForAdMob) {
                BF_DataManager.Instance.landingCountForAdMob = 0;
                BF_CombineAds.Instance.SetReservationAdMob(true);
            }
        }
        else {
            if (_did != null)
                _did();
        }
    }
}
