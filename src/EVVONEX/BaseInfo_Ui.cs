/*
 * Runs an overlay that sits on top of other game screens. It fades a canvas group in and out,
 * slides a menu group open and shut, and cycles random localized tips through a chain of tweens.
 * It also fills profile, level and experience displays from the player data singleton and sends
 * buttons to UI navigation. The public ...Complete methods are not called anywhere in this class;
 * each one moves on from the state left by the method that started the matching tween, so
 * isMenuAniStart and isTipOpen are shared between starters and completers. Cloud save and load
 * both require platform login and a matching platform ID. Save uploads the serialized local data,
 * while load replaces playerData with deserialized JSON and asks for an app restart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

namespace EVVONEX
{
    /// <summary>
    /// The RectTransforms, Buttons, Labels and Sprites lookups used below are not declared in this
    /// class and come from IBaseUi. Every string key used with them must exist there.
    /// </summary>
    public class BaseInfo_Ui : IBaseUi
    {
        /// <summary>
        /// Alpha and blocksRaycasts are always changed together, so the overlay is either visible
        /// and clickable or hidden and click-through.
        /// </summary>
        [SerializeField]
        private CanvasGroup _canvasGroup;

        public GameObject infoProfile;
        public GameObject infoTip;
        public GameObject buttonMenu;
        public GameObject buttonBack;

        /// <summary>
        /// ButtonMenu restarts the tweens on this component by the IDs "SlideOut" and "SlideIn".
        /// </summary>
        public DOTweenAnimation menuGroupAni;
        /// <summary>
        /// The three tip tweens are restarted by the IDs "Open" and "Close", which are chosen from
        /// isTipOpen.
        /// </summary>
        public DOTweenAnimation tipTitleAni;
        public DOTweenAnimation tipInfoFrameAni;
        public DOTweenAnimation tipInfoTextAni;

        // 메뉴 그룹 프로필
        public RawImage         playerFlagImg;
        public GameObject       playerBadgeObj;
        public Text             playerNicknameText;
        public Text             playerLevelText;
        public Image            playerExpImg;
        public Text             playerExpText;

        public GameObject playerInfoFlag;
        public GameObject playerInfoBadge;

        /// <summary>
        /// Set by ButtonMenu to the state the menu is moving toward, so it flips before the slide
        /// finishes.
        /// </summary>
        private bool isMenuGroupOpen = false;
        /// <summary>
        /// Works as a lock: it is set when a menu slide starts and cleared only in
        /// MenuGroupAniComplete, and every guarded button callback returns early while it is true.
        /// </summary>
        private bool isMenuAniStart = false;
        /// <summary>
        /// Direction of the tip chain. True runs title, then frame, then text; false runs frame,
        /// then title.
        /// </summary>
        private bool isTipOpen = false;
        private int tipMaxCount = 0;
        private int tipTextAniStep = 0;
        private bool isTipTextWait = false;
        private Coroutine TipWaitStartRoutine;
        private Coroutine TipInfoTextRestartRoutine;
        private Coroutine TipInfoTextAniCheckTimeRoutine;

        #region INIT_METHOD
        /// <summary>
        /// The overlay starts fully transparent and does not block input, so nothing shows or takes
        /// clicks until SetActive(true) fades it in.
        /// </summary>
        private void Awake()
        {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();

            _canvasGroup.alpha          = 0;
            _canvasGroup.blocksRaycasts = false;
        }
        
        private void Show()
        {
            // Collapses the tip title to zero scale and the frame to zero width, keeping 50
            // height, so the tip Open tweens that SetActive starts right after this grow from
            // nothing.
            tipTitleAni.transform.localScale = Vector3.zero;
            RectTransform rTransform = tipInfoFrameAni.transform as RectTransform;
            rTransform.sizeDelta = new Vector2(0.0f, 50.0f);

            // Raycasts are turned on only when the 0.1 second fade completes, and alpha is pinned
            // to exactly 1 at that point.
            _canvasGroup.DOFade(1.0f, 0.1f).OnComplete(() => {
                _canvasGroup.alpha          = 1.0f;
                _canvasGroup.blocksRaycasts = true;
            });
        }
        
        private void Hide()
        {
            // Raycasts stay enabled until the 0.1 second fade ends, so clicks during the fade
            // still reach the overlay.
            _canvasGroup.DOFade(0.0f, 0.1f).OnComplete(() => {
                _canvasGroup.alpha = 0.0f;
                _canvasGroup.blocksRaycasts = false;
            });
        }

        /// <summary>
        /// Unity runs this as a coroutine. It polls every 0.01 seconds until the BF_Table singleton
        /// exists and reports its tables complete, and does nothing after that.
        /// </summary>
        private IEnumerator Start()
        {
            while (BF_Singleton<BF_Table>.Instance == null || !BF_Singleton<BF_Table>.Instance.IsTableComplete())
            {
                yield return new WaitForSeconds(0.01f);
            }
        }
        #endregion

        #region EVENT LISTENER
        /// <summary>
        /// Both branches still enable the bottom and menu groups, reset the nav buttons and restart
        /// the tip chain; only the fade direction and the final refresh depend on _isActive.
        /// </summary>
        public void SetActive(bool _isActive)
        {
            if (_isActive)
            {
                Show();
            }
            else
            {
                Hide();
            }

            // Both groups are switched on for either value of _isActive, so visibility is decided
            // only by the canvas group fade.
            SetBottomGroupActive(true);
            SetMenuGroupActive(true);

            // Both navigation buttons are hidden first so that exactly one of them is shown again
            // below: Menu when in game, Back otherwise.
            buttonMenu.SetActive(false);
            buttonBack.SetActive(false);
            
            SetTipInfo();

            // In game, the Go Fishing button is disabled and the profile shows only in the Ready
            // state. On any other screen, Back replaces Menu and Go Fishing is enabled.
            if (BF_Singleton_MonoBehaviour<UiNavigation>.Instance.GetCurrentGameUi() == BF_Enum.eGameUi.InGame_Ui)
            {
                buttonMenu.SetActive(true);
                SetMenuGroupInfo();

                LORNEREX.InGame_Fsm fsm = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<LORNEREX.IFsmGetter>().GetFsm();
                // The state is compared by name string. A null FSM counts as not ready and hides
                // the profile.
                if (null != fsm && fsm.GetCurrentState() == LORNEREX.InGameState.Ready.ToString())
                {
                    infoProfile.SetActive(true);
                }
                else
                {
                    infoProfile.SetActive(false);
                }

                Buttons["ButtonGoFishing"].interactable = false;
            }
            else
            {
                buttonBack.SetActive(true);
                infoProfile.SetActive(false);

                Buttons["ButtonGoFishing"].interactable = true;
            }

            // Sync date, nickname and login buttons are refreshed only when showing. The login
            // buttons appear only while the platform reports no login.
            if (_isActive)
            {
                RefreshCloudSyncDate();
                SetNickName();
                SetActivePlatformButton(!BF_Singleton_MonoBehaviour<BF_Platform>.Instance.IsLogin());
            }
        }

        /// <summary>
        /// 하단 페이지 유저네임, 코인&amp;금, 메뉴 버튼
        /// </summary>
        public void SetBottomGroupActive(bool _enble)
        {
            // The new-stage mark is recomputed on every call, and InfoPlayer is hidden whatever
            // _enble is.
            SetNewStageOpen();

            RectTransforms["InfoTip"].gameObject.SetActive(_enble);
            RectTransforms["BottomInfoGroup"].gameObject.SetActive(_enble);
            RectTransforms["InfoPlayer"].gameObject.SetActive(false);
        }

        /// <summary>
        /// 메뉴 버튼 안에 세부 컨텐츠
        /// </summary>
        public void SetMenuGroupActive(bool _enble)
        {
            // Only switches the group object; the slide position is handled separately by
            // ButtonMenu through menuGroupAni.
            RectTransforms["MenuGroup"].gameObject.SetActive(_enble);
        }        

        public void SetActiveShopButton(bool isActive)
        {
            // The Button components are looked up on the named transforms on every call instead of
            // being cached.
            Button ButtonGold = RectTransforms["ButtonGold"].GetComponent<Button>();
            Button ButtonDiamond = RectTransforms["ButtonDiamond"].GetComponent<Button>();

            ButtonGold.interactable = isActive;
            ButtonDiamond.interactable = isActive;
        }
        #endregion



        #region BUTTON CALLBACK
        public void ButtonGold()
        {
            // Ignored while the menu slide runs. After pushing the shop with the GOLD goods name,
            // an open menu is closed through ButtonMenu, which plays the tap effect a second time
            // and relocks.
            if (isMenuAniStart) return;

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Shop_Ui, Shop_Ui.GOODS.GOLD.ToString());

            if (isMenuGroupOpen) ButtonMenu();
        }

        public void ButtonDiamond()
        {
            // Same flow as ButtonGold, but with the DIAMOND goods name passed to the shop.
            if (isMenuAniStart) return;

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Shop_Ui, Shop_Ui.GOODS.DIAMOND.ToString());

            if (isMenuGroupOpen) ButtonMenu();
        }

        public void ButtonWorldMap()
        {
            ButtonCommon(BF_Enum.eGameUi.WorldMap_Ui);
        }

        public void ButtonTackleBox()
        {
            ButtonCommon(BF_Enum.eGameUi.TackleBox_Ui);
        }

        /// <summary>
        /// 유저정보랑 메뉴들이 보여지는 버튼
        /// </summary>
        public void ButtonMenu()
        {
            // Flips isMenuGroupOpen before starting the tween: an open target plays "SlideOut" and
            // a closed target plays "SlideIn". Further taps are blocked until MenuGroupAniComplete
            // clears isMenuAniStart.
            if (isMenuAniStart) return;

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            isMenuAniStart = true;
            isMenuGroupOpen = !isMenuGroupOpen;
            menuGroupAni.DORestartById(isMenuGroupOpen ? "SlideOut" : "SlideIn");
        }

        public void ButtonBack()
        {
            // Blocked during a menu slide. Back handling is left to UiNavigation, and the BGM is
            // replayed afterwards.
            if (isMenuAniStart) return;

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.DidInputBack();

            BF_Singleton<BF_Sound>.Instance.PlayBgm();
        }
        #endregion

        #region TIP INFO POPUP
        private void SetTipInfo()
        {
            // All three tip tweens are rewound to their start before the chain reopens, so a chain
            // left half played by an earlier SetActive starts clean.
            tipTitleAni.DORewind();
            tipInfoFrameAni.DORewind();
            tipInfoTextAni.DORewind();

            TipInfoPlay(true);
        }

        /// <summary>
        /// Opening starts with the title and closing starts with the frame, so the close runs in
        /// reverse order: frame Close, then TipInfoFrameAniComplete, then title Close.
        /// </summary>
        private void TipInfoPlay(bool _play)
        {
            isTipOpen = _play;

            if (isTipOpen)
            {
                TipTitleAni();
            }
            else
            {
                TipInfoAni();
            }
        }

        private void TipTitleAni()
        {
            tipTitleAni.DORestartById(isTipOpen ? "Open" : "Close");
        }

        private void TipInfoAni()
        {
            tipInfoFrameAni.DORestartById(isTipOpen ? "Open" : "Close");
        }

        /// <summary>
        /// In the open direction this hands on from the title to the frame; after a close the chain
        /// ends here.
        /// </summary>
        public void TipTitleAniComplete()
        {
            if (isTipOpen)
            {
                TipInfoAni();
            }
            else
            {
            }
        }

        /// <summary>
        /// Open: starts the scrolling text loop. Close: closes the title, stops
        /// TipInfoTextAniCheckTimeRoutine if set, and clears isTipTextWait.
        /// </summary>
        public void TipInfoFrameAniComplete()
        {
            if (isTipOpen)
            {
                TipInfoTextAni();
            }
            else
            {
                TipTitleAni();

                if(null != TipInfoTextAniCheckTimeRoutine)
                    StopCoroutine(TipInfoTextAniCheckTimeRoutine);

                isTipTextWait = false;
            }
        }
        
        private void TipInfoTextAni()
        {
            // Picks a tip key from 1 to 41 inclusive, for example 7 gives the key
            // "Tip_BaseInfo_7". Each pick is independent, so the same tip can come up twice in a
            // row.
            int tipKeyVal = BF_Util.RandomRangeInclusive(1, 41);
            Labels["GameTip_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTip("Tip_BaseInfo_" + tipKeyVal);
            // The text is put back at local x 580 before every restart, so each tip starts its
            // tween from the same place.
            RectTransforms["GameTip_Text"].localPosition = new Vector3(580.0f, 0.0f, 0.0f);

            tipMaxCount++;

            tipInfoTextAni.DORestart(false);
        }
        
        public void TipInfoTextAniComplete()
        {
            // The text loop runs only while this object is active in the hierarchy; once it is
            // not, the loop stops and no further tip is picked.
            if(false == gameObject.activeInHierarchy)
            {
                return;
            }

            TipInfoTextAni();
        }

        /// <summary>
        /// After a 10 second wait, reopens the tip chain from the title.
        /// </summary>
        private IEnumerator TipInfoTextRestart()
        {
            yield return new WaitForSeconds(10.0f);
            TipInfoPlay(true);
        }
        #endregion

        public void BaseInfoRefresh()
        {
            // Blanks the coin, gold and nickname labels.
            Labels["Coin_Text"].text                 = string.Empty;
            Labels["Gold_Text"].text                 = string.Empty;
            Labels["PlayerInfo_NickName_Text"].text  = string.Empty;
        }    

        public void SetUserInfo()
        {
            // Fills both the bottom and menu copies of level and nickname.
            Labels["PlayerInfo_Level_Text"].text = "Lv." + BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel().ToString();
            Labels["PlayerInfo_NickName_Text"].text = BF_Singleton<BF_DataManager>.Instance.playerData.GetNickName();

            Labels["Menu_PlayerInfo_Level_Text"].text = string.Format("Lv. {0}", BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel());
            Labels["Menu_PlayerInfo_NickName_Text"].text = BF_Singleton<BF_DataManager>.Instance.playerData.GetNickName();
            
            // Stored exp is a cumulative total. Level 1: exp / table(1).exp, so 30 of 100 gives
            // 0.3. Levels 2 to 59: (exp - table(level-1).exp_total) / table(level).exp, so level 5
            // with total 1250, previous total 1000 and 500 needed gives 0.5. Level 60 is fixed at
            // 1.
            float expAmount = 0;
            if (BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() > 1)
            {
                if (BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() == 60)
                {
                    expAmount = 1f;
                }
                else
                {
                    int curLevelTotalExp = BF_Singleton<BF_DataManager>.Instance.playerData.GetExp();
                    int prevLevelTotalExp = BF_Singleton<BF_Table>.Instance.GetTblUser(BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() - 1).exp_total;
                    float nextLevelGetMinExp = BF_Singleton<BF_Table>.Instance.GetTblUser(BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel()).exp;
                    expAmount = (curLevelTotalExp - (float)prevLevelTotalExp) / nextLevelGetMinExp;
                }
            }
            else
            {
                expAmount = (float)BF_Singleton<BF_DataManager>.Instance.playerData.GetExp() / BF_Singleton<BF_Table>.Instance.GetTblUser(BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel()).exp;
            }

            Sprites["PlayerInfo_Exp_Value"].fillAmount = expAmount;

            // A value of 0 or below prints as a plain percent such as "0%", and level 60 prints
            // "MAX". Otherwise 0.005 is subtracted before the two-decimal format, so 0.12349 gives
            // 12.344 and shows "12.34%" instead of rounding up to "12.35%".
            if (expAmount <= 0)
            {
                Labels["PlayerInfo_Exp_Text"].text = string.Format("{0:0.##}%", (expAmount * 100));
            }
            else if (BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() == 60)
            {
                Labels["PlayerInfo_Exp_Text"].text = "MAX";
            }
            else
            {
                Labels["PlayerInfo_Exp_Text"].text = string.Format("{0:0.##}%", (expAmount * 100) - 0.005f);
            }
            
            Labels["Gold_Text"].text = BF_Singleton<BF_DataManager>.Instance.playerData.GetGold().ToString();
            Labels["Diamond_Text"].text = BF_Singleton<BF_DataManager>.Instance.playerData.GetDiamond().ToString();

            // The flag texture path ends with the device country code, and the badge path ends
            // with the badge number.
            playerInfoFlag.GetComponent<RawImage>().texture = Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}", BF_DeviceLocale.GetCountry()));

            LORNEREX.PlayerViewModel playerViewModel = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<LORNEREX.PlayerViewModel>();
            // A badge value of 0 means no badge, and the badge object is hidden.
            if (0 != playerViewModel.GetUseBadge())
            {
                playerInfoBadge.gameObject.SetActive(true);
                playerInfoBadge.GetComponent<RawImage>().texture = Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", playerViewModel.GetUseBadge()));
            }
            else
            {
                playerInfoBadge.gameObject.SetActive(false);
            }
        }        

        public void ButtonPlayerInfo()
        {

        }

        public void ButtonPlayerImage()
        {

        }

        public void MenuGroupAniComplete()
        {
            // Releases the lock set in ButtonMenu. Until this runs, every guarded button and menu
            // toggle is ignored.
            isMenuAniStart = false;
        }

        private void SetMenuGroupInfo()
        {
            // Unlike SetUserInfo, the badge texture here comes from LoadBadgeTexture rather than a
            // fixed Resources path.
            playerFlagImg.texture = Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}", BF_DeviceLocale.GetCountry()));

            LORNEREX.PlayerViewModel playerViewModel = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<LORNEREX.PlayerViewModel>();
            if (0 != playerViewModel.GetUseBadge())
            {
                playerBadgeObj.SetActive(true);
                playerBadgeObj.GetComponent<RawImage>().texture = LORNEREX.ResourcesHelper.LoadBadgeTexture(playerViewModel.GetUseBadge());
            }
            else
            {
                playerBadgeObj.SetActive(false);
            }

            playerNicknameText.text = BF_Singleton<BF_DataManager>.Instance.playerData.GetNickName();
            playerLevelText.text = string.Format("Lv. {0}", BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel());

            // Uses the same experience ratio as SetUserInfo. For example, level 5 with 0.12349
            // shows "Lv.5(12.34%)", a value of 0 or below shows "Lv.5(0%)", and level 60 shows
            // "MAX".
            float expAmount = 0;
            if (BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() > 1)
            {
                if (BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() == 60)
                {
                    expAmount = 1f;
                }
                else
                {
                    int curLevelTotalExp = BF_Singleton<BF_DataManager>.Instance.playerData.GetExp();
                    int prevLevelTotalExp = BF_Singleton<BF_Table>.Instance.GetTblUser(BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() - 1).exp_total;
                    float nextLevelGetMinExp = BF_Singleton<BF_Table>.Instance.GetTblUser(BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel()).exp;
                    expAmount = (curLevelTotalExp - (float)prevLevelTotalExp) / nextLevelGetMinExp;
                }
            }
            else
            {
                expAmount = (float)BF_Singleton<BF_DataManager>.Instance.playerData.GetExp() / BF_Singleton<BF_Table>.Instance.GetTblUser(BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel()).exp;
            }
            if (expAmount <= 0)
            {
                playerExpText.text = string.Format("Lv.{0}({1})", BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel(), string.Format("{0:0.##}%", (expAmount * 100)));
            }
            else if (BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() == 60)
            {
                playerExpText.text = "MAX";
            }
            else
            {
                playerExpText.text = string.Format("Lv.{0}({1})", BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel(), string.Format("{0:0.##}%", (expAmount * 100) - 0.005f));
            }


            // fillAmount gets the raw ratio, without the 0.005 label adjustment.
            playerExpImg.fillAmount = expAmount;
        }

        public void ButtonManagement()
        {
            ButtonCommon(BF_Enum.eGameUi.Management_Ui);
        }

        public void ButtonSponsorShip()
        {
            ButtonCommon(BF_Enum.eGameUi.SponsorShip_Ui);
        }

        public void ButtonArchive()
        {
            ButtonCommon(BF_Enum.eGameUi.Archive_Ui);
        }

        public void ButtonAquarium()
        {
            ButtonCommon(BF_Enum.eGameUi.AquariumList_Ui);
        }

        public void ButtonShop()
        {
            ButtonCommon(BF_Enum.eGameUi.Shop_Ui);
        }

        public void ButtonSave()
        {
            ButtonCloudSave();
        }

        public void ButtonLoad()
        {
            ButtonCloudLoad();
        }

        public void ButtonSetting()
        {
            ButtonCommon(BF_Enum.eGameUi.Setting_Ui);
        }

        public void ButtonPlatformLogin()
        {
            PlatformLogin();
        }

        public void ButtonGoFishing()
        {
            ButtonCommon(BF_Enum.eGameUi.InGame_Ui);
        }

        /// <summary>
        /// 메뉴 버튼이 외부에서 눌렸을 때 메뉴버튼이 닫히는 애니메이션 실행 
        /// </summary>
        public void SetMenuBtnClose()
        {
            // Closes the menu only if it is open and not mid-slide; a call during a slide is
            // dropped, not queued.
            if (isMenuAniStart)
                return;

            if (isMenuGroupOpen)
                ButtonMenu();
        }

        private void ButtonCommon(BF_Enum.eGameUi _type, bool _active = true)
        {
            // Choosing the screen that is already current plays no sound and does not navigate,
            // but still closes an open menu.
            if (isMenuAniStart)
                return;

            if (_active)
            {
                if (BF_Singleton_MonoBehaviour<UiNavigation>.Instance.GetCurrentGameUi() != _type)
                {
                    // Going to in-game plays a voice line instead of the tap effect.
                    if (_type == BF_Enum.eGameUi.InGame_Ui)
                    {
                        BF_Singleton<BF_Sound>.Instance.PlayEffect("Voice_GoFishing");
                    }
                    else
                    {
                        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
                    }

                    // Setting 창에서 BGM 체크시에 뒤에 들린 소리가 BGM이 바뀌는 문제가 생겨 현재 Setting 에서는 다른 Bgm 재생이 되지 않게 하였음.
                    if (_type == BF_Enum.eGameUi.Setting_Ui)
                    {
                        // Settings is pushed over the current screen, while every other target
                        // replaces it through ChangeGameUi.
                        UiNavigation.PushGameUi(BF_Enum.eGameUi.Setting_Ui, null);
                    }
                    else
                    {
                        BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(_type, null);
                    }

                    BF_Singleton<BF_Sound>.Instance.PlayBgm();
                }
            }
            else
            {
                // The false path only plays the tap effect and opens a generic "no contents"
                // popup, without navigating.
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.Open(ePopupType.Temp, BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_NoContents"), string.Empty, null);
            }

            // Any open menu is closed after every path through this method, except an early return
            // during a slide.
            if (isMenuGroupOpen) ButtonMenu();
        }

        private void SetNickName()
        {
            // Both the menu and bottom nickname labels are refreshed from the stored player name.
            Labels["Menu_PlayerInfo_NickName_Text"].text = BF_Singleton<BF_DataManager>.Instance.playerData.GetNickName();
            Labels["PlayerInfo_NickName_Text"].text = BF_Singleton<BF_DataManager>.Instance.playerData.GetNickName();
        }

        private void PlatformLogin()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            // Login is tried only when the network check passes and the platform reports no
            // current login.
            if (BF_Util.CheckConnectNetwork(true))
            {
                if (!BF_Singleton_MonoBehaviour<BF_Platform>.Instance.IsLogin())
                {
                    BF_Singleton_MonoBehaviour<BF_Platform>.Instance.Login(ePlatformLoginPos.InGame, CallBackLoginSuccess, CallBackLoginFail);
                }
            }
        }

        private void CallBackLoginSuccess()
        {
            Debug.Log("[BaseInfo_Ui] CallBackLoginSuccess");
            // The guest data check runs before the ID comparison. With a matching platform ID, the
            // platform name is adopted, the login buttons are hidden and an open Management screen
            // refreshes its nickname; otherwise an account-link restart popup opens.
            BF_Singleton_MonoBehaviour<BF_App>.Instance.CheckSaveDataFromGuestData();
            if (BF_Singleton_MonoBehaviour<BF_App>.Instance.CheckEqualPlatformID(UM_GameServiceManager.Instance.Player.PlayerId))
            {
                SetPlatformNickName();
                SetActivePlatformButton(false);

                if (BF_Singleton_MonoBehaviour<UiNavigation>.Instance.GetCurrentGameUi() == BF_Enum.eGameUi.Management_Ui)
                {
                    BF_Singleton_MonoBehaviour<UiNavigation>.Instance.GetCurrentBaseUi<Management_Ui>().RefreshNickName();
                }
            }
            else
            {
                string text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Account_Link_Complete");
                BF_Singleton_MonoBehaviour<BF_App>.Instance.PopupRestartApp(text);
            }
        }

        private void CallBackLoginFail()
        {
            Debug.Log("[BaseInfo_Ui] CallBackLoginFail");
            // A failed login only adds to the app's login attempt count and shows nothing here.
            BF_Singleton_MonoBehaviour<BF_App>.Instance.AddPlatformLoginTryCount();
        }

        public void SetPlatformNickName()
        {
            // Overwrites the stored nickname with the platform player name, then refreshes both
            // labels.
            BF_Singleton<BF_DataManager>.Instance.playerData.SetNickName(UM_GameServiceManager.Instance.Player.Name);
            SetNickName();
        }

        public void SetActivePlatformButton(bool _isActive)
        {
            // Both buttons are hidden first, so at most one shows: the iOS button on iPhone, the
            // Google button otherwise.
            Buttons["ButtonGoogleLogin"].gameObject.SetActive(false);
            Buttons["ButtonIosLogin"].gameObject.SetActive(false);

            if (_isActive)
            {
                if (BF_SystemInfomation.IsIPhone())
                {
                    Buttons["ButtonIosLogin"].gameObject.SetActive(true);
                }
                else
                {
                    Buttons["ButtonGoogleLogin"].gameObject.SetActive(true);
                }
            }
        }

        public void SetNewStageOpen()
        {
            // Walks stage ids four per biome: 10000, 11000, 12000, 13000, then 20000, 21000 and so
            // on, taking as many ids as the stage table has entries. It stops at the first id
            // whose stageType is 1 and that is flagged newly open. Every id it visits must resolve
            // in GetTblStage.
            int biome = 10000;
            int step = 0;
            int containerIndex = 0;
            bool newMark = false;
            for (int i = 0; i < BF_Singleton<BF_Table>.Instance.GetTblStage().Count; i++)
            {
                containerIndex = biome + step;
                if (BF_Singleton<BF_Table>.Instance.GetTblStage(containerIndex).stageType == 1 && BF_Singleton<BF_DataManager>.Instance.playerData.GetStageNewOpen(containerIndex))
                {
                    newMark = true;
                    break;
                }
                else
                {
                    if (step >= 3000)
                    {
                        step = 0;
                        biome += 10000;
                    }
                    else
                    {
                        step += 1000;
                    }
                }
            }

            // The mark shows only if the search above found such a stage, and is turned off
            // otherwise.
            if (newMark)
            {
                RectTransforms["Stage1_Open_mark"].gameObject.SetActive(true);
            }
            else
            {
                RectTransforms["Stage1_Open_mark"].gameObject.SetActive(false);
            }
        }

        #region Cloud save
        private void ButtonCloudSave()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            Debug.Log("[BaseInfo_Ui] ButtonCloudSave");

            // Nothing is saved until the player confirms this popup, which calls
            // CallBackPopupSaveConfirm.
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Save_Confirm"), CallBackPopupSaveConfirm, true);
        }

        private void CallBackPopupSaveConfirm()
        {
            // With no network nothing happens. When logged in the save runs at once; otherwise a
            // login is started first with callbacks specific to saving.
            if (BF_Util.CheckConnectNetwork(true))
            {
                if (BF_Singleton_MonoBehaviour<BF_Platform>.Instance.IsLogin())
                {
                    Debug.Log("isLogin: " + BF_Singleton_MonoBehaviour<BF_Platform>.Instance.IsLogin() + " ID: " + UM_GameServiceManager.Instance.Player.PlayerId + " Name: " + UM_GameServiceManager.Instance.Player.Name);
                    SetCloudSave();
                }
                else
                {
                    Debug.Log("isLogin: false");
                    BF_Singleton_MonoBehaviour<BF_Platform>.Instance.Login(ePlatformLoginPos.InGame, CallBackLoginForCloudSaveSuccess, CallBackLoginForCloudSaveFail);
                }
            }
        }

        private void CallBackLoginForCloudSaveSuccess()
        {
            Debug.Log("[BaseInfo_Ui] CallBackLoginForCloudSaveSuccess");
            // Uses the same ID check as CallBackLoginSuccess; on success it also saves. A
            // different platform account skips the save and opens the restart popup instead.
            BF_Singleton_MonoBehaviour<BF_App>.Instance.CheckSaveDataFromGuestData();
            if (BF_Singleton_MonoBehaviour<BF_App>.Instance.CheckEqualPlatformID(UM_GameServiceManager.Instance.Player.PlayerId))
            {
                SetPlatformNickName();
                SetActivePlatformButton(false);
                SetCloudSave();
            }
            else
            {
                string text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Account_Link_Complete");
                BF_Singleton_MonoBehaviour<BF_App>.Instance.PopupRestartApp(text);
            }
        }

        private void SetCloudSave()
        {
            Debug.Log("[BaseInfo_Ui] SetCloudSave");
            Debug.Log("[BaseInfo_Ui] SetCloudSave GetGold: " + BF_Singleton<BF_DataManager>.Instance.playerData.GetGold());

            // Local data is saved before its string form is read and handed to the platform
            // upload, with CallBackCloudSave receiving the result.
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            string savedData = BF_Singleton<BF_DataManager>.Instance.GetStringPlayerLocalData();

            BF_Singleton_MonoBehaviour<BF_Platform>.Instance.SaveCloudData(savedData, CallBackCloudSave);
        }

        private void CallBackCloudSave(bool _isSuccess)
        {
            string text = string.Empty;

            // Success marks the data as synced with the current time and updates the label. A
            // failure leaves the sync fields unchanged and only shows a notice.
            if (_isSuccess)
            {
                text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Save_Complete");

                BF_Singleton<BF_DataManager>.Instance.playerData.checkCloudSync = true;
                BF_Singleton<BF_DataManager>.Instance.playerData.cloudSyncTime = BF_Time.GetNowDateTime(false);
                RefreshCloudSyncDate();

                Debug.Log("[BaseInfo_Ui] CallBackCloudSave GetGold: " + BF_Singleton<BF_DataManager>.Instance.playerData.GetGold());
                // A second local save persists the new sync flag and time; the uploaded string was
                // read before they were set.
                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), text, null, true);
            }
            else
            {
                text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Save_Fail");

                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), text, null, true);
            }
        }

        private void CallBackLoginForCloudSaveFail()
        {
            Debug.Log("[BaseInfo_Ui] CallBackLoginForCloudSaveFail");
            BF_Singleton_MonoBehaviour<BF_App>.Instance.AddPlatformLoginTryCount();
        }
        #endregion
        #region Cloud load
        private void ButtonCloudLoad()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            Debug.Log("[BaseInfo_Ui] ButtonCloudLoad");

            // With no network nothing happens. When already logged in it goes straight to the ID
            // check and load confirmation; otherwise it logs in first.
            if (BF_Util.CheckConnectNetwork(true))
            {
                if (BF_Singleton_MonoBehaviour<BF_Platform>.Instance.IsLogin())
                {
                    CallBackCloudLoadWarningForLoginSuccess();
                }
                else
                {
                    BF_Singleton_MonoBehaviour<BF_Platform>.Instance.Login(ePlatformLoginPos.InGame, CallBackCloudLoadWarningForLoginSuccess, CallBackCloudLoadWarningForLoginFail);
                }
            }
        }

        private void CallBackCloudLoadWarningForLoginSuccess()
        {
            BF_Singleton_MonoBehaviour<BF_App>.Instance.CheckSaveDataFromGuestData();
            // A matching ID leads to a load confirmation popup whose confirm runs
            // CallBackCloudLoad; a different platform account opens the restart popup and loads
            // nothing.
            if (BF_Singleton_MonoBehaviour<BF_App>.Instance.CheckEqualPlatformID(UM_GameServiceManager.Instance.Player.PlayerId))
            {
                SetPlatformNickName();
                SetActivePlatformButton(false);

                Debug.Log("[BaseInfo_Ui] CallBack CloudLoadWarning");
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Load_Confirm"), CallBackCloudLoad, true);
            }
            else
            {
                string text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Account_Link_Complete");
                BF_Singleton_MonoBehaviour<BF_App>.Instance.PopupRestartApp(text);
            }
        }

        private void CallBackCloudLoadWarningForLoginFail()
        {
            // A failed login only counts the attempt; no load is started.
            BF_Singleton_MonoBehaviour<BF_App>.Instance.AddPlatformLoginTryCount();
        }

        private void CallBackCloudLoad()
        {
            Debug.Log("[BaseInfo_Ui] CallBackCloudLoad");

            // LoadCloudData gets separate handlers for received data and for failure.
            BF_Save.LoadCloudData(DidLoadedCloudLoadData, DidLoadFailCloudLoadData);
        }

        private void DidLoadedCloudLoadData(string _loadedData)
        {
            Debug.Log("[BaseInfo_Ui] DidLoadedCloudLoadData _loadedData.length: " + (_loadedData == null ? 0 : _loadedData.Length) + " _loadedData: " + _loadedData);

            // Null or empty cloud data keeps the current player data; the blocking popup screen is
            // closed and a "no information" notice is shown.
            if (string.IsNullOrEmpty(_loadedData))
            {
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ClosePopupScreenDontTouch();
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Load_Fail_None_Information"), null, true);
                return;
            }
            
            // The cloud string is deserialized as PlayerData JSON and replaces the singleton's
            // playerData completely.
            PlayerData loadPlayerData = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerData>(_loadedData);

            Debug.Log("[BaseInfo_Ui] DidLoadedCloudLoadData loadPlayerData GetGold: " + BF_Singleton<BF_DataManager>.Instance.playerData.GetGold());

            BF_Singleton<BF_DataManager>.Instance.playerData = null;
            System.GC.Collect();
            BF_Singleton<BF_DataManager>.Instance.playerData = loadPlayerData;

            Debug.Log("[BaseInfo_Ui] DidLoadedCloudLoadData GetGold: " + BF_Singleton<BF_DataManager>.Instance.playerData.GetGold());

            // The loaded data is marked synced, persisted locally and followed by a restart popup,
            // so the app continues from the loaded save.
            BF_Singleton<BF_DataManager>.Instance.playerData.checkCloudSync = true;
            BF_Singleton<BF_DataManager>.Instance.playerData.cloudSyncTime = BF_Time.GetNowDateTime(false);
            RefreshCloudSyncDate();

            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            
            // 팝업 제거
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ClosePopupScreenDontTouch();

            string text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Load_Complete");
            BF_Singleton_MonoBehaviour<BF_App>.Instance.PopupRestartApp(text);
        }

        private void DidLoadFailCloudLoadData()
        {
            Debug.Log("[BaseInfo_Ui] DidLoadFailCloudLoadData");

            // On failure, the blocking popup screen is closed and current data is left untouched.
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ClosePopupScreenDontTouch();
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Load_Fail_CloudData"), null, true);
        }

        private void RefreshCloudSyncDate()
        {
            Debug.Log("[BaseInfo_Ui] RefreshCloudSyncDate");

            PlayerData playerGameData = BF_Singleton<BF_DataManager>.Instance.playerData;
            Text syncDateText = Labels["Menu_SyncTime_Text"];
            // Shows "-" until the first successful save or load. The "/" in the format is the .NET
            // date separator placeholder, so it follows the current culture.
            syncDateText.text = (playerGameData.checkCloudSync ? playerGameData.cloudSyncTime.ToString("MM/dd/yyyy HH:mm:ss") : "-");
        }
        #endregion
    }
}
