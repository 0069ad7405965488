/*
 * Hosts the base screen's top bar, bottom bar, side menu, player panel and tip banner, decides
 * which of them are visible and routes their navigation clicks through one handler. It also owns
 * the red-mark badges. Each area badge is computed from a view model, and the side and bottom menu
 * badges are derived from the management, archive and aquarium badges. Awake wires the child
 * callbacks and builds per-area refresh delegates that other code can fetch and invoke. Show
 * resolves the view models the badge methods read, so those methods depend on Show having run.
 */
using UnityEngine;
using BaseFrame;
using UniRx;
using SYSAFEN;
using System;

namespace SYSAFEN
{
    public class BaseInfoViewController : ViewController
    {
        [Header("-RedMark NotificationIcon-")]
        [SerializeField] GameObject _tackleboxRedMark;
        [SerializeField] GameObject _worldMapRedMark;
        [SerializeField] GameObject _bottomMenuRedMark;
        [SerializeField] GameObject _sideMenuRedMark;
        [SerializeField] GameObject _managementRedMark;
        [SerializeField] GameObject _archiveRedMark;
        [SerializeField] GameObject _aquariumRedMark;

        [Header("Sub ViewController")]
        [SerializeField] BaseInfoTopViewController _topViewController;
        [SerializeField] BaseInfoBottomViewController _bottomViewController;
        [SerializeField] BaseInfoSideMenuViewController _sideMenuViewController;
        [SerializeField] BaseInfoPlayerViewController _playerViewController;
        [SerializeField] BaseInfoTipViewController _tipViewController;

        InventoryViewModel _inventoryVm;
        StageViewModel _stageVm;
        FishArchiveViewModel _fishArchiveVm;
        AquariumViewModel _aquaVm;
        QuestViewModel _questVm;

        /// <summary>
        /// Multicast delegates built once in Awake. The getters below hand them out, so one invoke
        /// refreshes an area's badge and, where needed, the menu badges.
        /// </summary>
        private Action _onManagementRedmarkRefresh;
        private Action _onTackleBoxRedmarkRefresh;
        private Action _onWorldmapRedmarkRefresh;
        private Action _onArchiveRedmarkRefresh;
        private Action _onAquariumRedmarkRefresh;

        public Action GetManageMentRedmarkRefresh { get { return _onManagementRedmarkRefresh; } }
        public Action GetTackleBoxRedmarkRefresh { get { return _onTackleBoxRedmarkRefresh; } }
        public Action GetWorldmapRedmarkRefresh { get { return _onWorldmapRedmarkRefresh; } }
        public Action GetArchiveRedmarkRefresh { get { return _onArchiveRedmarkRefresh; } }
        public Action GetAquariumRedmarkRefresh { get { return _onAquariumRedmarkRefresh; } }

        protected override void Awake()
        {
            base.Awake();

            // A multicast delegate calls its targets in the order they were added, so the area
            // badge is set before SetRedMarkNotification_SideAndBottomMenu reads it. The tackle
            // box and world map delegates skip the menu badges, because that method does not read
            // them.
            _onManagementRedmarkRefresh += SetRedMarkNotification_Management;
            _onManagementRedmarkRefresh += SetRedMarkNotification_SideAndBottomMenu;

            _onTackleBoxRedmarkRefresh += SetRedMarkNotification_TackleBox;

            _onWorldmapRedmarkRefresh += SetRedMarkNotification_Worldmap;

            _onArchiveRedmarkRefresh += SetRedMarkNotification_Archive;
            _onArchiveRedmarkRefresh += SetRedMarkNotification_SideAndBottomMenu;

            _onAquariumRedmarkRefresh += SetRedMarkNotification_Aquarium;
            _onAquariumRedmarkRefresh += SetRedMarkNotification_SideAndBottomMenu;

            // The top bar's shortcuts and every navigation click from the bottom bar or side menu
            // close the side menu: the top bar directly, the others through ButtonCommon. The
            // bottom bar's menu button toggles it instead.
            _topViewController.HandleClickAnyButton = _sideMenuViewController.SetMenuBtnClose;
            _bottomViewController.HandleClickCommon = ButtonCommon;
            _bottomViewController.HandleClickMenu = _sideMenuViewController.SlideToggle;
            _sideMenuViewController.HandleClickCommon = ButtonCommon;
        }

        public override void Show()
        {
            // The parameterless overload shows every group.
            Show(true, true, true);
        }

        public void Show(bool isTop, bool isBottom, bool isSide)
        {
            base.Show();

            // Resolved before the badge refresh, which reads all five view models.
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _stageVm = BF_App.Ioc.GetInstance<StageViewModel>();
            _fishArchiveVm = BF_App.Ioc.GetInstance<FishArchiveViewModel>();
            _aquaVm = BF_App.Ioc.GetInstance<AquariumViewModel>();
            _questVm = BF_App.Ioc.GetInstance<QuestViewModel>();

            SetRedMarkNotifications();

            // Called before the subscription below is added; Hide calls it again.
            this.Disposable();

            // After Show, every screen change sets the player panel from the screen alone,
            // whatever isBottom was or a later SetBottomGroupActive call did.
            DisposableManager.Add(this, BF_Singleton_MonoBehaviour<UiNavigation>.Instance.CurrentGameUi.Select(x => x == BF_Enum.eGameUi.InGame_Ui).Subscribe(x =>
            {
                // The player panel shows only on the InGame screen. The SetVisible call below
                // also checks the screen, so isBottom alone does not show it elsewhere.
                _playerViewController.SetVisible(x);
            }));

            _topViewController.SetVisible(isTop);
            _sideMenuViewController.SetVisible(isSide);
            _bottomViewController.SetVisible(isBottom);
            // For example, isBottom true on the InGame screen shows the panel, while isBottom true
            // on any other screen, or isBottom false, hides it.
            _playerViewController.SetVisible(isBottom && BF_Singleton_MonoBehaviour<UiNavigation>.Instance.CurrentGameUi.Value == BF_Enum.eGameUi.InGame_Ui);
            _tipViewController.SetVisible(isBottom);
        }

        public override void Hide()
        {
            base.Hide();

            _topViewController.Hide();
            _bottomViewController.Hide();
            _sideMenuViewController.Hide();
            _playerViewController.Hide();
            _tipViewController.Hide();

            this.Disposable();
        }

        public void SetBottomGroupActive(bool isActive)
        {
            _bottomViewController.SetVisible(isActive);
            _tipViewController.SetVisible(isActive);
            // The player panel is hidden whatever isActive is; the screen subscription from Show
            // can show it again on the next change to InGame.
            _playerViewController.SetVisible(false);
        }

        public void SetMenuGroupActive(bool isActive)
        {
            _sideMenuViewController.SetVisible(isActive);
        }

        public void SetActiveShopButton(bool isActive)
        {
            _topViewController.SetActiveButton(isActive);
        }

        public void SetActivePlatformButton(bool isActive)
        {
            _sideMenuViewController.SetActivePlatformButton(isActive);
        }

        public void SetMenuBtnClose()
        {
            _sideMenuViewController.SetMenuBtnClose();
        }

        #region Handle Click

        public void ButtonBack()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);

            // UiNavigation handles the back step, and the background music is started again
            // afterwards.
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.DidInputBack();

            BF_Singleton<BF_Sound>.Instance.PlayBgm();
        }

        private void ButtonCommon(BF_Enum.eGameUi gameUi)
        {
            // Choosing the screen already shown plays no sound and navigates nowhere, but the side
            // menu still closes below.
            if (BF_Singleton_MonoBehaviour<UiNavigation>.Instance.CurrentGameUi.Value != gameUi)
            {
                if (gameUi == BF_Enum.eGameUi.InGame_Ui)
                {
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("Voice_GoFishing", 0f);
                }
                else
                {
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
                }

                // Setting and Shop are pushed onto the current screen, and the shop controller is
                // shown explicitly. Every other screen replaces the current one through
                // ChangeGameUi.
                if (gameUi == BF_Enum.eGameUi.Setting_Ui)
                {
                    UiNavigation.PushGameUi(BF_Enum.eGameUi.Setting_Ui, null, null);
                }
                else if (gameUi == BF_Enum.eGameUi.Shop_Ui)
                {
                    ShopViewController shopVc = UiNavigation.PushGameUi<ShopViewController>(BF_Enum.eGameUi.Shop_Ui, null, null);
                    shopVc.Show();
                }
                else
                {
                    BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(gameUi, null, null);
                }

                BF_Singleton<BF_Sound>.Instance.PlayBgm();
            }

            // Runs for every click, so any navigation request leaves the side menu closed.
            _sideMenuViewController.SetMenuBtnClose();
        }

        #endregion

        #region NotificationIcon

        public void SetRedMarkNotifications()
        {
            // 매니지먼트
            SetRedMarkNotification_Management();
            // 택트복스
            SetRedMarkNotification_TackleBox();
            // 월드맵 라이센스, 보상 박스
            SetRedMarkNotification_Worldmap();
            // 아카이브
            SetRedMarkNotification_Archive();
            // 수족관
            SetRedMarkNotification_Aquarium();
            // 사이드 (reads the management, archive and aquarium marks, so it comes after them)
            SetRedMarkNotification_SideAndBottomMenu();
        }

        public void SetRedMarkNotification_Management()
        {
            // 상점 확인하기
            bool isShop = _inventoryVm.IsManagementBadgeRedMarkNotificationIcon();

            // The sponsor array must hold at least five entries, because indices 0 to 4 are read.
            // Any true entry, or a true shop badge, lights the management mark.
            bool[] sponsorBadge = new bool[_inventoryVm.IsManagementSponsorRedMarkNotificationIcon().Length];

            sponsorBadge = _inventoryVm.IsManagementSponsorRedMarkNotificationIcon();
            bool isSponsor = isShop || sponsorBadge[0] || sponsorBadge[1] || sponsorBadge[2] || sponsorBadge[3] || sponsorBadge[4] ? true : false;

            _managementRedMark.SetActive(isSponsor);
        }

        public void SetRedMarkNotification_Archive()
        {
            // 아카이브
            bool isFish = _fishArchiveVm.IsVisibleRedMarkNotificationIcon();

            _archiveRedMark.SetActive(isFish);
        }

        public void SetRedMarkNotification_Aquarium()
        {
            // 수족관
            bool isAluarium = _aquaVm.IsVisibleRedMarkNotificationIcon();

            _aquariumRedMark.SetActive(isAluarium);
        }

        /// <summary>
        /// Lit when the stage check or either quest check (all reward boxes, all licenses) is true.
        /// </summary>
        public void SetRedMarkNotification_Worldmap()
        {
            // 월드맵
            bool isWorld = _stageVm.IsStageRedMarkNotificationIcon() || _questVm.IsAllRewardBoxRedMarkCheck() || _questVm.IsAllLicenseRedMarkCheck() ? true : false;

            _worldMapRedMark.SetActive(isWorld);
        }

        /// <summary>
        /// Lit when any of the lure, line or capsule checks is true.
        /// </summary>
        public void SetRedMarkNotification_TackleBox()
        {
            // 택트복스
            bool isLure = _inventoryVm.IsLureRedMarkNotificationIcon();

            bool isLine = _inventoryVm.IsLineRedMarkNotificationIcon();

            bool isCapsule = _inventoryVm.IsCapsuleRedMarkNotificationIcon();

            bool isBox = isLure || isLine || isCapsule ? true : false;

            _tackleboxRedMark.SetActive(isBox);
        }

        public void SetRedMarkNotification_SideAndBottomMenu()
        {
            // 메뉴버튼 (매니지먼트, 아카이브, 수족관 이외에 다른건 필요없음)
            bool isMenu = _managementRedMark.activeInHierarchy || _archiveRedMark.activeInHierarchy || _aquariumRedMark.activeInHierarchy ? true : false;

            // The three marks are read through activeInHierarchy, which is also false while any
            // parent of a mark is inactive, so a mark set under a hidden parent does not light the
            // menu marks. Both menu marks always get the same value.
            _sideMenuRedMark.SetActive(isMenu);

            _bottomMenuRedMark.SetActive(isMenu);
        }

        #endregion


    }
}
