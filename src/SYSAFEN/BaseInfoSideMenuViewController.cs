/*
 * Drives the base screen's side menu, a slide-out button group. Its navigation buttons pass a
 * target screen to HandleClickCommon, while cloud save, cloud load and platform login are handled
 * here. Save and load each go through a network check, a platform login when needed and a confirm
 * popup, then hand off to BF_DataManager, BF_Platform or BF_Save. Their callbacks report through
 * notice popups and refresh the sync-time label. Show fills _playerVm, which the save-success
 * callback reads, and registers the go-fish button binding with DisposableManager. Hide calls
 * this.Disposable() for this controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using UniRx;
using DG.Tweening;
using SYSAFEN;

namespace SYSAFEN
{
    public class BaseInfoSideMenuViewController : ViewController
    {
        [SerializeField] Button _slideButton;
        [SerializeField] Button _managementButton;
        [SerializeField] Button _sponsorShipButton;
        [SerializeField] Button _archiveButton;
        [SerializeField] Button _aquariumButton;
        [SerializeField] Button _shopButton;
        [SerializeField] Button _goFishButton;

        [SerializeField] Button _saveButton;
        [SerializeField] Button _loadButton;
        [SerializeField] Button _settingButton;

        // Platform
        [SerializeField] Button _googleLoginButton;
        [SerializeField] Button _gameCenterLoginButton;

        [SerializeField] BaseInfoPlayerViewController _playerViewController;

        [SerializeField] DOTweenAnimation _menuGroupAni;
        [SerializeField] Text _syncTimeLabel;

        /// <summary>
        /// Fetched from the IoC container on every Show; in this class only the save-success log
        /// reads it.
        /// </summary>
        PlayerViewModel _playerVm;

        bool isMenuAniStart = false;
        /// <summary>
        /// True while the menu group is slid out. SlideToggle flips it and SetMenuBtnClose reads
        /// it.
        /// </summary>
        bool isMenuGroupOpen = false;

        /// <summary>
        /// Receives the target screen from each navigation button. The parent
        /// BaseInfoViewController assigns its ButtonCommon here in its Awake.
        /// </summary>
        public Action<BF_Enum.eGameUi> HandleClickCommon;

        protected override void Awake()
        {
            base.Awake();

            _slideButton.onClick.AddListener(SlideToggle);
            // Navigation buttons only report which screen they want; the handler assigned to
            // HandleClickCommon decides how to open it.
            _managementButton.onClick.AddListener(() => HandleClickCommon.CallSafe(BF_Enum.eGameUi.Management_Ui));
            _sponsorShipButton.onClick.AddListener(() => HandleClickCommon.CallSafe(BF_Enum.eGameUi.SponsorShip_Ui));
            _archiveButton.onClick.AddListener(() => HandleClickCommon.CallSafe(BF_Enum.eGameUi.Archive_Ui));
            _aquariumButton.onClick.AddListener(() => HandleClickCommon.CallSafe(BF_Enum.eGameUi.AquariumList_Ui));
            _shopButton.onClick.AddListener(() => HandleClickCommon.CallSafe(BF_Enum.eGameUi.Shop_Ui));
            _goFishButton.onClick.AddListener(() => HandleClickCommon.CallSafe(BF_Enum.eGameUi.InGame_Ui));

            // Save and load are not forwarded to the parent; the flows below run them.
            _saveButton.onClick.AddListener(ButtonCloudSave);
            _loadButton.onClick.AddListener(ButtonCloudLoad);
            _settingButton.onClick.AddListener(() => HandleClickCommon.CallSafe(BF_Enum.eGameUi.Setting_Ui));

            // Both platform buttons share one static handler, which does nothing once the player
            // is logged in.
            _googleLoginButton.onClick.AddListener(PlatformLogin);
            _gameCenterLoginButton.onClick.AddListener(PlatformLogin);

            // Both login buttons start hidden. Show later shows the Google one only when the
            // player is not logged in, because SetActivePlatformButton touches only that button.
            _gameCenterLoginButton.gameObject.SetActive(false);
            _googleLoginButton.gameObject.SetActive(false);
        }

        public override void Show()
        {
            base.Show();

            // Resolved again on each Show rather than once in Awake.
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();

            _playerViewController.Show();

            // Maps the current screen to a bool and binds it to the go-fish button as a command.
            // The button is interactable on every screen except InGame, and it starts
            // interactable. Registered under this controller, so Hide's this.Disposable() call is
            // paired with it.
            DisposableManager.Add(this, BF_Singleton_MonoBehaviour<UiNavigation>.Instance.CurrentGameUi.Select(x => x != BF_Enum.eGameUi.InGame_Ui).ToReactiveCommand(true).BindTo(this._goFishButton));

            RefreshCloudSyncDate();

            // Platform
            SetActivePlatformButton(!PlatformService.Game.IsLoggedIn());
        }

        public override void Hide()
        {
            base.Hide();
            _playerViewController.Hide();
            // Paired with the DisposableManager registration made in Show.
            this.Disposable();
        }

        /// <summary>
        /// 메뉴 열림 닫힘 모션 끝났는지..
        /// </summary>
        public void MenuGroupAniComplete()
        {
            isMenuAniStart = false;
        }

        public void SetMenuBtnClose()
        {
            // Only closes the menu. When it is already closed nothing runs, so the SlideIn tween
            // is not replayed.
            if (isMenuGroupOpen)
                SlideToggle();
        }

        #region Handle Click

        public void SlideToggle()
        {
            // The flag flips before the tween is chosen, so it names the state being moved to.
            // Going from closed to open restarts "SlideOut"; going from open to closed restarts
            // "SlideIn".
            isMenuGroupOpen = !isMenuGroupOpen;

            _menuGroupAni.DORestartById(isMenuGroupOpen ? "SlideOut" : "SlideIn");
        }

        private void ButtonCloudSave()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
            Debug.Log("[BaseInfo_Ui] ButtonCloudSave");
            // Only asks for confirmation. The network and login checks run after the player
            // confirms, in CallBackPopupSaveConfirm.
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Save_Confirm"), CallBackPopupSaveConfirm);
        }

        private void ButtonCloudLoad()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
            Debug.Log("[BaseInfo_Ui] ButtonCloudLoad");
            // Offline nothing is loaded; the network check tells the player.
            if (BF_Util.CheckConnectNetwork(true) == true)
            {
                // Unlike save, login is checked before the confirm popup. When the player is not
                // logged in, that popup opens only from the TryLogin callback, after login.
                if (PlatformService.Game.IsLoggedIn() == true)
                {
                    BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Load_Confirm"), CallBackCloudLoad);
                }
                else
                {
                    InGameSceneController ingameScene = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
                    ingameScene.TryLogin(() =>
                    {
                        BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Load_Confirm"), CallBackCloudLoad);
                    });
                }
            }
        }

        #endregion

        /// <summary>
        /// 클라우드 세이브 콜백
        /// </summary>
        private void CallBackPopupSaveConfirm()
        {
            // Runs once the save is confirmed. With no network nothing happens. When logged in,
            // the upload starts at once; otherwise SetCloudSave is handed to TryLogin to run after
            // login.
            if (BF_Util.CheckConnectNetwork(true) == true)
            {
                if (PlatformService.Game.IsLoggedIn() == true)
                {
                    Debug.Log("IsLogined! ID: " + PlatformService.Game.PlayerId + " Name: " + PlatformService.Game.PlayerName);
                    SetCloudSave();
                }
                else
                {
                    InGameSceneController ingameScene = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
                    ingameScene.TryLogin(SetCloudSave);
                }
            }
        }

        #region Player/PlayStateData cloud save load

        /// <summary>
        /// 클라우드 세이브
        /// </summary>
        private void SetCloudSave()
        {
            Debug.Log("[BaseInfo_Ui] SetCloudSave");
            // Local data is written first and then read back as a string, so the upload is taken
            // after this local save.
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            string strData = BF_Singleton<BF_DataManager>.Instance.GetStringPlayerLocalData();
            // The result comes back to CallBackCloudSave as a success flag.
            BF_Singleton_MonoBehaviour<BF_Platform>.Instance.SaveCloudData(strData, CallBackCloudSave);
        }

        /// <summary>
        /// 클라우드 세이브 콜백
        /// </summary>
        /// <param name="_isSuccess"></param>
        private void CallBackCloudSave(bool _isSuccess)
        {
            string message = string.Empty;
            if (_isSuccess == true)
            {
                message = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Save_Complete");
                PlayStateViewModel playStateVm = BF_App.Ioc.GetInstance<PlayStateViewModel>();
                // The play-state record is updated before RefreshCloudSyncDate, which reads
                // GetCloudSyncTime from the same view model.
                playStateVm.SaveSuccessToCloud();
                RefreshCloudSyncDate();
                // Reads _playerVm, so Show must have run before a save completes.
                Debug.Log("[BaseInfo_Ui] CallBackCloudSave GetGold: " + _playerVm.Gold.Value);
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), message);
            }
            else
            {
                // On failure no state or label changes; only the fail notice opens.
                message = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Save_Fail");
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), message);
            }
        }

        /// <summary>
        /// 클라우드 로드
        /// </summary>
        private void CallBackCloudLoad()
        {
            Debug.Log("[BaseInfo_Ui] CallBackCloudLoad");
            // Success and failure come back through the two callbacks below.
            BF_Save.LoadCloudData(DidLoadedCloudLoadData, DidLoadFailCloudLoadData);
        }

        /// <summary>
        /// 클라우드 로드 성공 콜백
        /// </summary>
        /// <param name="loadedData"></param>
        private void DidLoadedCloudLoadData(string loadedData)
        {
            Debug.Log("[BaseInfo_Ui] DidLoadedCloudLoadData _loadedData.length: " + (loadedData == null ? 0 : loadedData.Length) + " _loadedData: " + loadedData);

            // A null or empty payload counts as no saved data and leaves local data untouched.
            if (string.IsNullOrEmpty(loadedData))
            {
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ClosePopupScreenDontTouch();
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Load_Fail_None_Information"));
            }
            else
            {
                // The cloud copy is loaded into local data before the label refresh, so the label
                // shows the loaded sync time.
                BF_Singleton<BF_DataManager>.Instance.LoadFromCloud(loadedData);

                RefreshCloudSyncDate();

                // 팝업을 닫는다음 리스타트 
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ClosePopupScreenDontTouch();
                string message = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Load_Complete");
                BF_Singleton_MonoBehaviour<BF_App>.Instance.PopupRestartApp(message);
            }
        }

        /// <summary>
        /// 클라우드 로드 실패 콜백
        /// </summary>
        private void DidLoadFailCloudLoadData()
        {
            Debug.Log("[BaseInfo_Ui] DidLoadFailCloudLoadData");
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ClosePopupScreenDontTouch();
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Load_Fail_CloudData"));
        }

        #endregion

        /// <summary>
        /// Sets the label from PlayStateViewModel.GetCloudSyncTime. It runs on Show and after each
        /// successful save or non-empty load.
        /// </summary>
        public void RefreshCloudSyncDate()
        {
            PlayStateViewModel playStateVm = BF_App.Ioc.GetInstance<PlayStateViewModel>();
            _syncTimeLabel.text = playStateVm.GetCloudSyncTime();
        }

        /// <summary>
        /// Static because it reads no instance state. It passes a null callback to TryLogin, so
        /// nothing here follows a successful login.
        /// </summary>
        private static void PlatformLogin()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
            if (BF_Util.CheckConnectNetwork(true) == true)
            {
                if (!PlatformService.Game.IsLoggedIn())
                {
                    InGameSceneController ingameScene = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
                    ingameScene.TryLogin(null);
                }
            }
        }

        /// <summary>
        /// Only the Google button follows isActive; the Game Center button keeps the hidden state
        /// Awake gave it.
        /// </summary>
        public void SetActivePlatformButton(bool isActive)
        {
            _googleLoginButton.gameObject.SetActive(isActive);
        }
    }
}
