/*
 * Runs the popup shown when a fishing fight fails. Show uses up the capsules and sponsor items
 * worn during the fight, picks a failure message from the fish's remaining health and the fail
 * type, and decides whether retry, continue and close are offered. It also spawns a display copy
 * of the fish. Retry costs gold and continue costs diamonds; each button first opens a
 * confirmation popup, and its callback charges the price, despawns the display fish and hands
 * control back to the scene. The continue count persists across shows until ResetPopup. Construct
 * must run before Show, because Show reads the view models it resolves.
 */
using EVVONEX;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using UnityEngine;
using UnityEngine.UI;
using LORNEREX;
using DG.Tweening;
using System.Collections;

public class InGame_FailureViewController : BF_ViewController
{
    /// <summary>
    /// SetDefault is called on it before the popup is left through retry or close.
    /// </summary>
    [SerializeField] InGame_MainViewController _mainVc;
    [SerializeField] Button _closeButton;
    [SerializeField] Button _retryButton;
    [SerializeField] Button _continueButton;
    [SerializeField] GameObject _fishDetailObject;

    [SerializeField] Text _continuePriceText;
    [SerializeField] Text _retryPriceText;
    [SerializeField] Text _fishNameText;

    /// <summary>
    /// Restarted on every countdown tick so each number animates in.
    /// </summary>
    [SerializeField] DOTweenAnimation _failPopupContinueAni;
    [SerializeField] GameObject _continueCountdownObject;
    [SerializeField] Text _continueNumText;


    [SerializeField] GameObject _failCommentObject;
    [SerializeField] DOTweenAnimation _failCommentAni;
    [SerializeField] Text _FailCommentText;
    [SerializeField] Text _FailCommentDetailText;
    [SerializeField] Text _continueCountText;

    [SerializeField] GameObject _failFishObject;
    [SerializeField] Text _failFishWeightUnit;
    [SerializeField] Text _failFishLengthUnit;

    /// <summary>
    /// Continues bought for the current fish. ContinueAction keeps it between 0 and the
    /// continueCost length, and only ResetPopup sets it back to zero.
    /// </summary>
    int _failPopupContinueCount;
    /// <summary>
    /// Read at the confirmation step and kept, so ContinueAction charges the same amount the player
    /// confirmed.
    /// </summary>
    int _failContinuePrice;
    /// <summary>
    /// Read at the confirmation step and kept, so RetryAction charges the same amount the player
    /// confirmed.
    /// </summary>
    int _failRetryPrice;
   
    /// <summary>
    /// Pooled fish spawned in Show; each exit path (retry, continue, close) returns it to the pool.
    /// </summary>
    Transform _fishSpawndata;

    InGame_SceneMain _sceneMain;
    BF_Enum.eLandingType failType;
    /// <summary>
    /// True until the first Show after Construct, which uses the first-failure texts instead of the
    /// health-based ones.
    /// </summary>
    bool firstFail;

    InGame_FishViewModel _fishVm;
    QuestViewModel _questVm;
    PlayerViewModel _playerVm;



    /// <summary>
    /// Resolves the shared services from SimpleIoc and arms the first-failure message; call it
    /// before the first Show.
    /// </summary>
    public void Construct()
    {
        firstFail = true;
        _sceneMain = SimpleIoc.Default.GetInstance<InGame_SceneMain>();
        _fishVm = SimpleIoc.Default.GetInstance<InGame_FishViewModel>();
        _playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();
        _questVm = SimpleIoc.Default.GetInstance<QuestViewModel>();

    }

    /// <summary>
    /// The buttons are wired once here, while the back key is bound separately on each Show.
    /// </summary>
    void Start()
    {
        _closeButton.onClick.AddListener(this.ButtonClose);
        _retryButton.onClick.AddListener(this.ButtonRetry);
        _continueButton.onClick.AddListener(this.ButtonContinue);
    }

    /// <summary>
    /// The value stored here is what Show compares against TentionFail, so set it before Show.
    /// </summary>
    public void FailType(BF_Enum.eLandingType _type)
    {
        failType = _type;
    }
    
    public override void Show()
    {
        var uiNav = BF_Singleton_MonoBehaviour<UiNavigation>.Instance;

        // Each failure uses up the attack, speed and exp capsules worn for the fight.
        _playerVm.SubitemsDuringFighting(_playerVm.GetWearAttackCapsule(), _playerVm.GetWearSpeedCapsule(), _playerVm.GetWearExpCapsule());

        // Every sponsor slot in use (index above zero) loses one item count per failure; all eight
        // slots are checked the same way.
        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Cap) > 0)
        {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.Cap);
        }
        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Arm) > 0)
        {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.Arm);
        }
        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.PantsBack) > 0)
        {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.PantsBack);
        }
        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.PantsFront) > 0)
        {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.PantsFront);
        }
        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtBack) > 0)
        {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.TShirtBack);
        }
        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtFront) > 0)
        {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.TShirtFront);
        }
        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Sunglasses) > 0)
        {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.Sunglasses);
        }
        if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Boat) > 0)
        {
            _playerVm.SubSponsorItemCount(BF_Enum.eSponsorType.Boat);
        }

		//유저 중도이탈 체크용 Adbrix 시나리오맵+시나리오스테이지 번호
		float wIndex = BB_GlobalData.curWorldMapIndex;
		wIndex *= 0.0001f;
		float mId = BB_GlobalData.curMapId;
		mId = (wIndex * 0.001f - (BB_GlobalData.curWorldMapIndex*0.001f));
        // The event name carries the two values truncated to integers by the casts.
        BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("FAILw" + (int)wIndex + "s" + (int)mId);

        var fishShoalCtrl = SimpleIoc.Default.GetInstance<FishShoalController>();
        // Stops the fish movement effect while the popup is open.
        fishShoalCtrl.FishMoveEffectPlay(false);

        // Rewinding and hiding before restarting and showing makes the comment animation play from
        // its start on every Show instead of resuming.
        _failCommentAni.DORewind();
        _failCommentObject.SetActive(false);

        _failCommentAni.DORestart();
        _failCommentObject.SetActive(true);

        // The headline is cleared; only the detail text carries a message.
        _FailCommentText.text = string.Empty;
        if (firstFail)
        {
            firstFail = false;
            // The first failure shows one of the Ingame_Fighting_Fail_First_ texts, with a random
            // suffix between 1 and 4.
            var RandomText = BF_Util.RandomRangeInclusive(1, 4);
            _FailCommentDetailText.text = BF_Singleton<BF_Localization>.Instance.GetTextIngame("Ingame_Fighting_Fail_First_" + RandomText);
            
        }
        else
        {
            
            var highNon = string.Empty;
            // Later failures choose by the fish's normalized health. A tension failure uses
            // thresholds 0.6 and 0.3, any other type uses 0.8 and 0.3, and both use Fail_4 for the
            // middle band. Example: health 0.7 gives Fail_1 on a tension failure but Fail_4
            // otherwise.
            var gage = _fishVm.GetNormalizeHp();
            if (failType == BF_Enum.eLandingType.TentionFail)
            {
                if (gage >= 0.6f)
                {
                    highNon = BF_Singleton<BF_Localization>.Instance.GetTextIngame("Ingame_Fighting_Fail_1");
                }
                else if (gage <= 0.3f)
                {
                    highNon = BF_Singleton<BF_Localization>.Instance.GetTextIngame("Ingame_Fighting_Fail_2");
                }
                else
                {
                    highNon = BF_Singleton<BF_Localization>.Instance.GetTextIngame("Ingame_Fighting_Fail_4");
                }

            }
            else
            {
                if(gage >= 0.8f)
                {
                    highNon = BF_Singleton<BF_Localization>.Instance.GetTextIngame("Ingame_Fighting_Fail_3");
                }
                else if(gage <= 0.3f)
                {
                    highNon = BF_Singleton<BF_Localization>.Instance.GetTextIngame("Ingame_Fighting_Fail_5");
                }
                else
                {
                    highNon = BF_Singleton<BF_Localization>.Instance.GetTextIngame("Ingame_Fighting_Fail_4");
                }
            }
            _FailCommentDetailText.text = highNon;
        }

        _fishDetailObject.SetActive(true);

        _failFishLengthUnit.text = BB_GlobalData.curUnitLengthFish.ToString();
        _failFishWeightUnit.text = BB_GlobalData.curUnitWeight.ToString();

        // Remaining continues are the table length minus those used. With three costs and one
        // continue bought, it shows 2.
        _continueCountText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Continue_Counts"), BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId).continueCost.Length - _failPopupContinueCount);
       

        // Continue is offered only while continues remain; the checks below can still hide it.
        if (_failPopupContinueCount >= BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId).continueCost.Length)
        {
            _continueButton.gameObject.SetActive(false);
        }
        else
        {
            _continueButton.gameObject.SetActive(true);
        }

        _retryButton.gameObject.SetActive(true);
        _closeButton.gameObject.SetActive(true);

        _continueCountdownObject.SetActive(false);

        // The count can equal the table length after the last continue. Clamping it to the last
        // index keeps the continueCost lookups below in range, even though the button is already
        // hidden. Only a local copy is clamped, so the stored count is kept.
        var continueIndex = _failPopupContinueCount;
        if (continueIndex >= BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId).continueCost.Length)
        {
            continueIndex = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId).continueCost.Length - 1;
        }

        // Too few diamonds for the next continue price hides the button.
        if (BF_Singleton<BF_DataManager>.Instance.playerData.GetDiamond() < BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId).continueCost[continueIndex])
        {
            _continueButton.gameObject.SetActive(false);
        }

        // A continue needs at least one line and one lure left, since ContinueStart takes one of
        // each.
        if (_playerVm.GetLineAmount(-1) <= 0 || _playerVm.GetLureAmount(-1) <= 0)
        {
            _continueButton.gameObject.SetActive(false);
        }

        _continuePriceText.text = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId).continueCost[continueIndex].ToString();
        // Retry has one flat gold cost, unlike the per-attempt continue costs.
        _retryPriceText.text = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId).retryCost.ToString();

        var tblFishInfo = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId);

        // The display copy is parented under the popup's fish holder and turned 90 degrees about
        // the up axis. Its scale comes from the fish table's scaleFailUI.
        _fishSpawndata = BF_Singleton<BF_PoolManager>.Instance.SpawnFish(tblFishInfo.poolIndex, _failFishObject.transform);

        _fishSpawndata.Rotate(Vector3.up, 90);
        _fishSpawndata.localScale = Vector3.one * tblFishInfo.scaleFailUI;

        // Not every pooled fish carries a SchoolChild, so it is disabled only when present, before
        // the swim animation is played.
        var schoolChild = _fishSpawndata.GetComponent<SchoolChild>();
        if (schoolChild != null)
            schoolChild.enabled = false;

        _fishSpawndata.GetComponentInChildren<Animation>().Play("f_swim00");

        var rend = _fishSpawndata.GetComponentInChildren<Renderer>();
        // A fish already archived for this map shows its localized name and a white tint. An
        // unarchived one shows question marks and a black-tinted model.
        if (BF_Singleton<BF_DataManager>.Instance.playerData.GetArchiveFish(_fishVm.FishId, BB_GlobalData.curMapId) != null)
        {
            _fishNameText.text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo("tbl_fishInfo_name_" + _fishVm.FishId);
            rend.material.SetColor("_Color", Color.white);
        }
        else
        {
            _fishNameText.text = "??????????";
            rend.material.SetColor("_Color", Color.black);
        }

        // Back is bound to ButtonClose only while the popup is shown; Hide removes the same
        // handler.
        base.Show();

        uiNav.RegisterBackEvent(ButtonClose);
    }

    public override void Hide()
    {
        base.Hide();

        var uiNav = BF_Singleton_MonoBehaviour<UiNavigation>.Instance;
        uiNav.UnregisterBackEvent(ButtonClose);
    }

    /// <summary>
    /// The only place the continue count returns to zero, which re-enables continues for a new
    /// fish.
    /// </summary>
    public void ResetPopup()
    {
        _failPopupContinueCount = 0;
    }

    /// <summary>
    /// Checks gold before asking; the gold is charged in RetryAction only after the player
    /// confirms.
    /// </summary>
    void ButtonRetry()
    {
        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

        _failRetryPrice = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId).retryCost;

        // A balance equal to the price is enough, since only a price above the balance is refused.
        if (_failRetryPrice > BF_Singleton<BF_DataManager>.Instance.playerData.GetGold())
        {
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(
                BF_Enum.ePopupType.Notice1,
                BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"),
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Gold_Insufficiency_Warn")
                );
        }
        else
        {
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNoticePrice(
                BF_Enum.ePriceType.Gold,
                _failRetryPrice,
                BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Retry_L"),
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Retry_Confirm"),
                RetryAction
                );
        }
    }

    /// <summary>
    /// Despawns the fish, charges the confirmed retry price and counts the retry for scenario
    /// missions, then hides and restarts through the scene.
    /// </summary>
    void RetryAction()
    {
        BF_Singleton<BF_PoolManager>.Instance.DeSpawnFish(_fishSpawndata);

        BF_Singleton<BF_DataManager>.Instance.playerData.SubGold(_failRetryPrice);
        _questVm.AddScenarioMissionFuncCount(BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncRetry);

        _mainVc.SetDefault();
        Hide();

        _sceneMain.RetryGame();
    }

    /// <summary>
    /// Same flow as retry, but priced in diamonds at the current continue count, read from the
    /// continueCost table.
    /// </summary>
    void ButtonContinue()
    {
        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
        _failContinuePrice = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId).continueCost[_failPopupContinueCount];
        if (_failContinuePrice > BF_Singleton<BF_DataManager>.Instance.playerData.GetDiamond())
        {
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(
                BF_Enum.ePopupType.Notice1,
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Common_Notify_L"),
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Warn")
                );
        }
        else
        {
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNoticePrice(
                BF_Enum.ePriceType.Diamond,
                _failContinuePrice,
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Common_Title_Continue_L"),
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Continue"), ContinueAction
                );
        }
    }

    /// <summary>
    /// Charges the confirmed price, then advances the continue count and holds it at the table
    /// length, so Show's index clamp and button check keep working after the last continue.
    /// Example: with two costs, the second continue leaves the count at 2, and Show hides the
    /// button.
    /// </summary>
    void ContinueAction()
    {
        BF_Singleton<BF_PoolManager>.Instance.DeSpawnFish(_fishSpawndata);

        BF_Singleton<BF_DataManager>.Instance.playerData.SubDiamond(_failContinuePrice);

        _failPopupContinueCount++;

        if (_failPopupContinueCount >= BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId).continueCost.Length)
        {
            _failPopupContinueCount = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishVm.FishId).continueCost.Length;
        }

        _questVm.AddScenarioMissionFuncCount(BB_GlobalData.curMapId, BF_Enum.eQuestType.FuncContinue);
        // The game resumes only after the countdown coroutine finishes.
        StartCoroutine(ContinueStart());
    }

    /// <summary>
    /// Also the back-key handler while the popup is shown. It ends the fight through ResetGame
    /// rather than restarting it.
    /// </summary>
    void ButtonClose()
    {
        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

        BF_Singleton<BF_PoolManager>.Instance.DeSpawnFish(_fishSpawndata);
        _mainVc.SetDefault();

        _sceneMain.ResetGame();
        Hide();
    }

    /// <summary>
    /// Clears the popup down to the countdown and shows 3, 2, 1 (4 minus the tick count) one second
    /// apart, about three seconds in total.
    /// </summary>
    IEnumerator ContinueStart()
    {
        _failCommentObject.SetActive(false);
        _fishDetailObject.SetActive(false);
        _continueButton.gameObject.SetActive(false);
        _retryButton.gameObject.SetActive(false);
        _closeButton.gameObject.SetActive(false);

        _continueCountdownObject.SetActive(true);

        var timeCount = 0;
        while (timeCount < 3)
        {
            timeCount++;
            _continueNumText.text = (4 - timeCount).ToString();
            _failPopupContinueAni.DORestart();
            yield return new WaitForSeconds(1f);
        }

        // After the countdown, the popup hides and one lure and one line are consumed. Player,
        // camera and line are then reset to their fighting states before the scene continues.
        Hide();

        _playerVm.SubItemLureCount();
        _playerVm.SubItemLineCount();

        BF_Singleton_MonoBehaviour<BF_Player>.Instance.ChangeAnimation(BF_Enum.ePlayerAniType.SYSAFEN_Pc01_Fig_C_Idle_1);
        BF_Singleton_MonoBehaviour<BF_Camera>.Instance.ChangeAnimation(BF_Enum.eCameraAniType.Camera_Casting_idle);
        BF_Singleton_MonoBehaviour<InGame_LineRender>.Instance.ResetLine(BF_Enum.eLineStatusType.Fighting);

        _sceneMain.ContinueGame();
    }
}
